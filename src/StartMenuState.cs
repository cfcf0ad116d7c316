/*
 * Opens the pause menu. It plays menu music, switches the UI to the start menu, selects the
 * remembered button and marks the game paused. It pauses everything unless coming back from
 * SettingsState, then darkens the vignette and stops the camera controller. A Start press returns
 * to PlayState, which resumes the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartMenuState : IGameState
{
    public StartMenuState()
    {
    }

    public void enterState(GameLogic game)
    {
        Metrics.Instance.Write("Start menu state entered");
        MusicManager.instance.SetMusic(musicEnum.MENU);
        GameObject.Find("UIMenu").GetComponent<UIMenu>().ChangeMenu(UIMenu.MenuKind.STARTMENU);
        GameObject.Find("UIMenu").GetComponent<UIMenu>().ShowMenu();

        //Set focus to the active start menu button
        int activeStartButtonIndex = GameObject.Find("UIMenu").GetComponent<UIMenu>().ActiveStartButtonIndex;
        UIMenuButton button = GameObject.Find("UIMenu").GetComponent<UIMenu>().ButtonsStartMenu[activeStartButtonIndex].GetComponent<UIMenuButton>();
        button.Selected = true;

        game.data.gamePaused = true;
        // Coming back from SettingsState skips PauseAll, so pausing is not repeated; LastState
        // must not be null here.
        if (GameLogic.game.LastState.ToString() != typeof(SettingsState).Name)
        {
            Pausable.PauseAll();
        }
        Camera.main.GetComponent<VignetteController>().SetVignette(4f, 2f);
        Camera.main.GetComponent<CameraController>().enabled = false;
    }

    public void update(GameLogic game)
    {
        if (InputManager.instance.Controls.Start)
        {
            game.changeState(new PlayState());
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
        Metrics.Instance.Write("Start menu state exited");
    }
}
