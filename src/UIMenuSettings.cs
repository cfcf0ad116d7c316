using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The settings panel. Its object stays active so it can be found by name; only its children are
/// shown and hidden. While shown, the vertical axis picks a setting and the horizontal axis steps
/// its option, one step a push. SettingsState reads and saves the values.
/// </summary>
public class UIMenuSettings : MonoBehaviour
{
    public List<GameSetting> GameSettingsList;

    private int activeSettingIndex;
    private bool shown;
    private bool verticalReleased;
    private bool horizontalReleased;

    void Start()
    {
        if (GameLogic.game == null || !(GameLogic.game.state is SettingsState))
        {
            HideMenu();
        }
    }

    void Update()
    {
        if (!shown || GameSettingsList.Count == 0)
            return;
        if (InputManager.instance == null || InputManager.instance.Controls == null)
            return;

        int step = Push(InputManager.instance.Controls.AxisVertical, ref verticalReleased);
        if (step != 0)
        {
            // Up picks the previous setting.
            activeSettingIndex = Mathf.Clamp(activeSettingIndex - step, 0, GameSettingsList.Count - 1);
            MarkSelected();
        }

        step = Push(InputManager.instance.Controls.AxisHorizontal, ref horizontalReleased);
        GameSetting setting = GameSettingsList[activeSettingIndex];
        if (step != 0 && setting != null && setting.GameSettingsList.Count > 0)
        {
            setting.CurrentGameSetting = Mathf.Clamp(setting.CurrentGameSetting + step, 0, setting.GameSettingsList.Count - 1);
        }
    }

    public void ShowMenu()
    {
        shown = true;
        // A held axis has to be released before it steps anything.
        verticalReleased = false;
        horizontalReleased = false;
        activeSettingIndex = Mathf.Clamp(activeSettingIndex, 0, Mathf.Max(GameSettingsList.Count - 1, 0));
        SetChildrenActive(true);
        MarkSelected();
    }

    public void HideMenu()
    {
        shown = false;
        SetChildrenActive(false);
    }

    /// <summary>
    /// 1 or -1 on the frame the axis passes ±0.5 after having been back under it, else 0.
    /// </summary>
    private static int Push(float axis, ref bool released)
    {
        if (Mathf.Abs(axis) < 0.5f)
        {
            released = true;
        }
        else if (released && Mathf.Abs(axis) > 0.5f)
        {
            released = false;
            return axis > 0f ? 1 : -1;
        }
        return 0;
    }

    private void MarkSelected()
    {
        for (int i = 0; i < GameSettingsList.Count; i++)
        {
            if (GameSettingsList[i] != null)
            {
                GameSettingsList[i].Selected = i == activeSettingIndex;
            }
        }
    }

    private void SetChildrenActive(bool active)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(active);
        }
    }
}
