/*
 * Runs a reduced play state that enables the camera, resumes pausables if paused, and always
 * clears the intro animation flag on every player's Animator. It sets no music, metrics or reset
 * block. Unless returning from the pause menu, it frees input and hands control to the first
 * player only. Its update just counts time, so nothing here opens the pause menu.
 */
using System;
using InControl;
using UnityEngine;

public class SandboxPlayState : IGameState
{
    public float timeInPlayState;

    public SandboxPlayState()
    {
    }

    public void enterState(GameLogic game)
    {
        timeInPlayState = 0;
        Camera.main.GetComponent<CameraController>().enabled = true;
        if (game.data.gamePaused)
        {
            game.data.gamePaused = false;
            Pausable.ResumeAll();
        }

        if (game.LastState != null && !game.LastState.ToString().Equals(nameof(StartMenuState)))
        {
            UnblockCharacters();
            // Must follow UnblockCharacters: input is turned on globally, then all but the first
            // player in the list are made uncontrollable.
            DisableAllButOne();
        }

        PlayerSuperController[] players = PlayerManager.instance.PlayerList.ToArray();
        // Filled only for non-null players; unused trailing slots stay null and are skipped below.
        var animatorComponents = new Animator[players.Length];
        var count = 0;
        foreach (var p in players)
        {
            if (p == null)
                continue;
            animatorComponents[count] = p.gameObject.GetComponent<Animator>();
            count++;
        }


        foreach (var anim in animatorComponents)
        {
            if (anim == null)
                continue;

            anim.SetBool("IsPlayingIntro", false);
        }
    }


    public void update(GameLogic game)
    {
        timeInPlayState += Time.deltaTime;
        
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

    private void BlockCharacters()
    {
        InputManager.instance.InputAllowed = false;
    }

    private void UnblockCharacters()
    {
        InputManager.instance.InputAllowed = true;
    }

    private void DisableAllButOne()
    {
        bool foundFirst = false;
        foreach (PlayerSuperController player in PlayerManager.instance.PlayerList)
        {
            if (!foundFirst)
            {
                player.InputController.IsControllable = true;
                foundFirst = true;
            }
            else
            {
                player.InputController.IsControllable = false;
            }
        }
    }
}
