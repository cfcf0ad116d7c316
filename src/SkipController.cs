/*
 * While any key is held, marks the hold button active and shows its first child. When the hold
 * completes, it switches the game to the menu state.
 */
using UnityEngine;
using Utils.UI;

public class SkipController : MonoBehaviour {

    public HoldInput SkipButton;

    void Start()
    {
        // Subscribing in Start means SkipButton must be assigned before play.
        SkipButton.OnHoldInputActivated += SkipIntro;
    }

    void Update()
    {
        SkipButton.Active = Input.anyKey;
        transform.GetChild(0).gameObject.SetActive(Input.anyKey);
    }

    private void SkipIntro(object sender)
    {
        GameLogic.game.changeState(new MenuState());
    }
}
