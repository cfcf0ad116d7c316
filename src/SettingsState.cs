/*
 * Runs the settings screen. On entry it swaps the main menu for the SETTINGS panel and loads each
 * widget from the stored settings, matching widgets by GameObject name. In update, after a
 * half-second guard, Interaction discards edits, while Jump copies every widget back into the
 * settings and saves before returning. The return goes to MenuState or StartMenuState, whichever
 * was LastState. exitState hides the panel through the reference cached on entry, so enterState
 * must have run first.
 */
using System;
using System.Collections.Generic;
using Utils.Settings;
using UnityEngine;
using UnityEngine.UI;

public class SettingsState : IGameState
{
    /// <summary>
    /// Starts at 0 for each new instance and is not reset in enterState; it gates both buttons for
    /// the first 0.5 seconds.
    /// </summary>
    private float timeInState;
    private UIMenuSettings UISettings;

    public SettingsState()
    {
    }

    public void enterState(GameLogic game)
    {
        Metrics.Instance.Write("Settings state entered");
        GameObject.Find("UIMenu").GetComponent<UIMenu>().HideMenu();
        GameObject.Find("SETTINGS").GetComponent<UIMenuSettings>().ShowMenu();
        UISettings = GameObject.Find("SETTINGS").GetComponent<UIMenuSettings>();

        // Widgets are matched by GameObject name; a name not listed below is left untouched, and a
        // renamed object loses its binding.
        foreach (GameSetting setting in UISettings.GameSettingsList)
        {
            switch (setting.gameObject.name)
            {
                case "Language_Input":
                    setting.CurrentGameSetting = Utils.Settings.Settings.GetSetting<LanguageSettings>().LanguageId;
                    break;
                case "Fullscreen_Input":
                    // Toggle widgets hold an index: 1 for true, 0 for false.
                    setting.CurrentGameSetting = Utils.Settings.Settings.GetSetting<ResolutionSettings>().Fullscreen ? 1 : 0;
                    break;
                case "DisplayResolution_Input":
                    // List widgets are rebuilt from the current options before the stored index is
                    // applied, so the index refers to this fresh list.
                    setting.GameSettingsList.Clear();
                    setting.GameSettingsList.AddRange(Utils.Settings.Settings.GetSetting<ResolutionSettings>().GetResolutions());
                    setting.CurrentGameSetting = Utils.Settings.Settings.GetSetting<ResolutionSettings>().ResolutionId;
                    break;
                case "CameraX-Axis_Input":
                    setting.CurrentGameSetting = Utils.Settings.Settings.GetSetting<Utils.Settings.CameraSettings>().InvertXAxis ? 1 : 0;
                    break;
                case "CameraY-Axis_Input":
                    setting.CurrentGameSetting = Utils.Settings.Settings.GetSetting<Utils.Settings.CameraSettings>().InvertYAxis ? 1 : 0;
                    break;
                case "Camera-Sensitivity_Input":
                    // Sensitivity is stored directly as the widget index, so index 3 means
                    // sensitivity 3 in ControllerTargetPlatform.
                    setting.CurrentGameSetting = Utils.Settings.Settings.GetSetting<CameraSettings>().CameraSensitivity;
                    break;
                case "Graphics-Quality_Input":
                    setting.GameSettingsList.Clear();
                    setting.GameSettingsList.AddRange(Utils.Settings.Settings.GetSetting<PlayerQualitySettings>().GetQualityLevels());
                    setting.CurrentGameSetting = Utils.Settings.Settings.GetSetting<PlayerQualitySettings>().QualityLevelId;
                    break;
                case "Controls_Input":
                    setting.GameSettingsList.Clear();
                    setting.GameSettingsList.AddRange(Utils.Settings.Settings.GetSetting<ControlsSettings>().GetControls());
                    setting.CurrentGameSetting = Utils.Settings.Settings.GetSetting<ControlsSettings>().ControlSchemeId;
                    break;
            }
        }
    }


    public void update(GameLogic game)
    {
        timeInState += Time.deltaTime;

        // Interaction leaves without writing anything, so changes made in the widgets are dropped.
        if (InputManager.instance.Controls.InteractionDown && timeInState >= 0.5f)
        {
            // Only these two previous states lead back; from any other, the screen stays open.
            if (GameLogic.game.LastState != null && GameLogic.game.LastState.ToString().Equals(nameof(MenuState)))
            {
                GameLogic.game.changeState(new MenuState());
            }
            if (GameLogic.game.LastState != null && GameLogic.game.LastState.ToString().Equals(nameof(StartMenuState)))
            {
                GameLogic.game.changeState(new StartMenuState());
            }
        } else if (InputManager.instance.Controls.JumpDown && timeInState >= 0.5f)
        {
            // Writes each widget back with the inverse of the mapping in enterState; any index
            // above 0 counts as true for toggles, so index 1 on CameraX-Axis_Input sets
            // InvertXAxis.
            foreach (GameSetting setting in UISettings.GameSettingsList)
            {
                switch (setting.gameObject.name)
                {
                    case "Language_Input":
                        Utils.Settings.Settings.GetSetting<LanguageSettings>().LanguageId = setting.CurrentGameSetting;
                        break;
                    case "Fullscreen_Input":
                        Utils.Settings.Settings.GetSetting<ResolutionSettings>().Fullscreen = setting.CurrentGameSetting > 0;
                        break;
                    case "DisplayResolution_Input":
                        Utils.Settings.Settings.GetSetting<ResolutionSettings>().ResolutionId = setting.CurrentGameSetting;
                        break;
                    case "CameraX-Axis_Input":
                        Utils.Settings.Settings.GetSetting<CameraSettings>().InvertXAxis = setting.CurrentGameSetting > 0;
                        break;
                    case "CameraY-Axis_Input":
                        Utils.Settings.Settings.GetSetting<CameraSettings>().InvertYAxis = setting.CurrentGameSetting > 0;
                        break;
                    case "Camera-Sensitivity_Input":
                        Utils.Settings.Settings.GetSetting<CameraSettings>().CameraSensitivity = setting.CurrentGameSetting;
                        break;
                    case "Graphics-Quality_Input":
                        Utils.Settings.Settings.GetSetting<PlayerQualitySettings>().QualityLevelId = setting.CurrentGameSetting;
                        break;
                    case "Controls_Input":
                        Utils.Settings.Settings.GetSetting<ControlsSettings>().ControlSchemeId = setting.CurrentGameSetting;
                        break;
                }
            }

            // Saved once after all fields are copied; ControllerTargetPlatform sees the new camera
            // values only after its updateAxis and updateCameraSensitivity run.
            Utils.Settings.Settings.Save(true);

            if (GameLogic.game.LastState != null && GameLogic.game.LastState.ToString().Equals(nameof(MenuState)))
            {
                GameLogic.game.changeState(new MenuState());
            }
            if (GameLogic.game.LastState != null && GameLogic.game.LastState.ToString().Equals(nameof(StartMenuState)))
            {
                GameLogic.game.changeState(new StartMenuState());
            }
        }
    }

    public void lateUpdate(GameLogic game)
    {

    }

    public void onGUI(GameLogic game)
    {
    }

    public void exitState(GameLogic game)
    {
        // Hiding happens here rather than in update, so every way out of the state closes the
        // panel.
        UISettings.HideMenu();
        Metrics.Instance.Write("Settings state exited");
    }
}
