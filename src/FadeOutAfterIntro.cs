using UnityEngine;

public class FadeOutAfterIntro : FadeOutAfter
{
    void Start()
    {
        if (transform.childCount <= 0) //If the Panel has no children, set OnlyPanel to TRUE
        {
            OnlyPanel = true;
        }
    }

    public override void Update()
    {
        base.Update();

        // Moves on to the menu as soon as the base fade reports it is complete.
        if (isFadedOut)
        {
            GameLogic.game.changeState(new MenuState());
        }
    }
}
