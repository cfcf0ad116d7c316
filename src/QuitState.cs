/*
 * Does its work on the first update rather than on entry. Coming from MenuState, it ends the
 * metrics session and quits the application. Otherwise it ends the session, switches to MenuState
 * and loads Level1.
 */
using System;
using UnityEngine;

public class QuitState : IGameState
{

    public QuitState()
    {

    }

    public void enterState(GameLogic game)
    {
    }

    public void update(GameLogic game)
    {
        if (GameLogic.game.LastState != null && GameLogic.game.LastState.ToString().Equals(nameof(MenuState)))
        {
            Metrics.Instance.Write("Application quit by user");
            Metrics.Instance.EndSession();
            Application.Quit();
        }
        else
        {
            Metrics.Instance.Write("Entering menu state by user input");
            Metrics.Instance.EndSession();
            GameLogic.game.changeState(new MenuState());
            Application.LoadLevel("Level1");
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
    }
}
