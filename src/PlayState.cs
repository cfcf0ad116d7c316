/*
 * Runs the normal game. On entry it unblocks the reset timer, starts the level music, hides the
 * menu, enables the camera and resumes pausables if the game was paused. It also frees player
 * input unless returning from the pause menu, and stops the intro animation when coming from the
 * main menu. Each frame it adds to timeInPlayState and opens the pause menu on a Start press.
 */
using System;
using InControl;
using UnityEngine;

public class PlayState : IGameState
{
    /// <summary>
    /// Seconds since enterState, summed from Time.deltaTime and reset to 0 on each entry.
    /// </summary>
    public float timeInPlayState;

    public PlayState()
    {
    }

    public void enterState(GameLogic game)
    {
        Metrics.Instance.Write("Play state entered");
        ExhibitionReset.Instance.Blocked = false;
        timeInPlayState = 0;
        MusicManager.instance.SetMusic(musicEnum.LEVEL1);

        if (GameObject.Find("UIMenu") != null)
        {
            GameObject.Find("UIMenu").GetComponent<UIMenu>().HideMenu();
        }

        SubtitleManager.instance.enabled = false;
        Camera.main.GetComponent<CameraController>().enabled = true;
        // gamePaused is set before entering StartMenuState, so returning from the pause menu
        // resumes everything exactly once here.
        if (game.data.gamePaused)
        {
            game.data.gamePaused = false;
            Pausable.ResumeAll();
        }

        // A null LastState also skips unblocking, so input stays as it was.
        if (game.LastState != null && !game.LastState.ToString().Equals(nameof(StartMenuState)))
        {
            UnblockCharacters();
        }

        if (game.LastState != null && game.LastState.ToString().Equals(nameof(MenuState)))
        {
            PlayerSuperController[] players = PlayerManager.instance.PlayerList.ToArray();
            // Same gathering as in MenuState: slots stay null for missing players or Animators and
            // are skipped.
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

        //set camera vignette
        if (Camera.main != null && Camera.main.GetComponent<VignetteController>() != null)
        {
            Camera.main.GetComponent<VignetteController>().SetVignette(0f, 2f);
        }
    }


    public void update(GameLogic game)
    {
        timeInPlayState += Time.deltaTime;

        if (InputManager.instance.Controls.Start)
        {
            // The flag is set before the switch so that StartMenuState and the later PlayState
            // entry know to pause and resume.
            game.data.gamePaused = true;
            game.changeState(new StartMenuState());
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
        Metrics.Instance.Write("Play state exited");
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
        // The first player in the list stays controllable and each later one is disabled; an empty
        // list changes nothing.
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
