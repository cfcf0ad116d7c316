/*
 * Closes the metrics session and loads the EndGame scene. Any key press then returns to MenuState,
 * which reloads Level1 because another scene is active.
 */
using UnityEngine;

public class EndGameState : IGameState
{

    public EndGameState()
    {
    }

    public void enterState(GameLogic game)
    {
        Metrics.Instance.Write("Endgame reached");
        Metrics.Instance.EndSession();
        Application.LoadLevel("EndGame");
    }

    public void update(GameLogic game)
    {
        if (Input.anyKeyDown)
        {
            game.changeState(new MenuState());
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
