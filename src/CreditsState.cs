/*
 * Shows the credits panel in place of the main menu and logs entry and exit to Metrics. It returns
 * to MenuState on the first jump, interaction or any key press.
 */
using UnityEngine;
public class CreditsState : IGameState
{

    public CreditsState()
    {
        
    }

    
    public void enterState(GameLogic game)
    {
        Metrics.Instance.Write("Credits state entered");
        GameObject.Find("UIMenu").GetComponent<UIMenu>().HideMenu();
        GameObject.Find("CREDITS").GetComponent<UIMenuCredits>().ShowMenu();
    }


    public void update(GameLogic game)
    {
        // All three checks fire only on the frame of a press, not while a button is held.
        if (InputManager.instance.Controls.JumpDown || InputManager.instance.Controls.InteractionDown || Input.anyKeyDown)
        {
            GameLogic.game.changeState(new MenuState());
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
        GameObject.Find("CREDITS").GetComponent<UIMenuCredits>().HideMenu();
        Metrics.Instance.Write("Credits state exited");
    }
}
