/*
 * Freezes play for a cutscene by switching off each player's movement controller, parking any
 * companion through PlaceCompanion, and blocking the exhibition reset timer. Leaving re-enables
 * movement for each player but leaves the reset block for the next state to clear.
 */
using UnityEngine;

public class CutsceneState : IGameState
{
    public CutsceneState()
    {
    }

    public void enterState(GameLogic game)
    {
        DisableMovement();
        ExhibitionReset.Instance.Blocked = true;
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
        EnableMovement();
    }
    

    private void BlockCharacters()
    {
        InputManager.instance.InputAllowed = false;
    }

    private void ReleaseCharacters()
    {
        InputManager.instance.InputAllowed = true;
    }

    private void DisableMovement()
    {
        foreach (PlayerSuperController player in PlayerManager.instance.PlayerList)
        {
            player.MovementController.enabled = false;
            // Only players that carry a BoboActionController have a companion to place; the others
            // just stop moving.
            if (player.GetComponent<BoboActionController>() != null)
            {
                player.GetComponent<BoboActionController>().PlaceCompanion();
            }
        }
    }

    private void EnableMovement()
    {
        foreach (PlayerSuperController player in PlayerManager.instance.PlayerList)
        {
            player.MovementController.enabled = true;
        }
    }
}
