/*
 * Starts a fresh metrics session and prepares the intro. It blocks the reset timer, hides and
 * locks the cursor, sets menu music, empties the player list and restarts subtitles from the first
 * entry. Leaving ends that session, restarts the reset timer and unblocks it.
 */
using InControl;
using UnityEngine;

public class IntroState : IGameState
{

    public IntroState()
    {
    }

    public void enterState(GameLogic game)
    {
        Metrics.Instance.Write("Intro state entered");
        Metrics.Instance.StartSession();
        ExhibitionReset.Instance.Blocked = true;

        //Hide cursor
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        //Set Music
        MusicManager.instance.SetMusic(musicEnum.MENU);

        //Clear all players 
        PlayerManager.instance.PlayerList.Clear();
        SubtitleManager.instance.enabled = true;
        SubtitleManager.instance.currentSubtitleID = 0;
    }


    public void update(GameLogic game)
    {
    }
    public void lateUpdate(GameLogic game)
    {

    }

    public void onGUI(GameLogic game)
    {
    }

    public void exitState(GameLogic game)
    {
        Metrics.Instance.EndSession();
        Metrics.Instance.Write("Intro state exited");
        ExhibitionReset.Instance.ResetTime();
        ExhibitionReset.Instance.Blocked = false;
    }
}
