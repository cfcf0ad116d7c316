/*
 * Sets up the main menu over the Level1 scene. It reloads the level when needed, closes any
 * credits or settings panel it came from, blocks player input and the exhibition reset, starts the
 * players' intro animation, shows the menu and darkens the camera vignette. While active it keeps
 * menu music playing. On exit it starts a metrics session if Start was the chosen button, then
 * restarts the reset timer.
 */
using System;
using UnityEngine;

public class MenuState : IGameState
{
    public MenuState()
    {
    }

    public void enterState(GameLogic game)
    {
        Metrics.Instance.Write("Menu state entered");
        ExhibitionReset.Instance.Blocked = true;
        // LastState.ToString() gives the type name, which equals nameof here because these classes
        // sit in no namespace. Level1 reloads when another scene is loaded or when coming from the
        // pause menu, so a running game is reset.
        if (!Application.loadedLevelName.Equals("Level1") || GameLogic.game.LastState != null && GameLogic.game.LastState.ToString().Equals(nameof(StartMenuState)))
        {
            Application.LoadLevel("Level1");
        }

        if (GameLogic.game.LastState != null && GameLogic.game.LastState.ToString().Equals(nameof(CreditsState)))
        {
            GameObject.Find("CREDITS").GetComponent<UIMenuCredits>().HideMenu();
        }

        if (GameLogic.game.LastState != null && GameLogic.game.LastState.ToString().Equals(nameof(SettingsState)))
        {
            GameObject.Find("SETTINGS").GetComponent<UIMenuSettings>().HideMenu();
        }

        BlockCharacters();
        SubtitleManager.instance.enabled = false;

        PlayerSuperController[] players = PlayerManager.instance.PlayerList.ToArray();
        //Activate Dancing
        var animatorComponents = new Animator[players.Length];
        // count advances only for non-null players, so trailing slots stay null; the loop below
        // skips those and any player without an Animator.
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

            anim.SetBool("IsPlayingIntro", true);
        }

        PlayerManager.instance.enabled = true;

        if (GameObject.Find("UIMenu") != null)
        {
            GameObject.Find("UIMenu").GetComponent<UIMenu>().ShowMenu();
        }

        //set camera vignette
        if (Camera.main != null && Camera.main.GetComponent<VignetteController>() != null)
        {
            Camera.main.GetComponent<VignetteController>().SetVignette(4f);
        }
    }

    public void update(GameLogic game)
    {
        // Checked every frame so the menu loop is restored if anything else changed the clip.
        if (MusicManager.instance.GetComponent<AudioSource>().clip != MusicManager.instance.MusicLoops[musicEnum.MENU])
            MusicManager.instance.SetMusic(musicEnum.MENU);
    }

    public void lateUpdate(GameLogic game)
    {

    }

    public void onGUI(GameLogic game)
    {
    }

    public void exitState(GameLogic game)
    {
        if (GameObject.Find("UIMenu").GetComponent<UIMenu>().GetSelectedButton().GetComponent<UIMenuButton>().UIMenuAction ==
            UIMenuAction.START)
        {
            Metrics.Instance.StartSession();
        }
        ExhibitionReset.Instance.ResetTime();
        ExhibitionReset.Instance.Blocked = false;
        Metrics.Instance.Write("Menu state exited");
    }

    private void BlockCharacters()
    {
        InputManager.instance.InputAllowed = false;
    }

    private void ReleaseCharacters()
    {
        InputManager.instance.InputAllowed = true;
    }
}
