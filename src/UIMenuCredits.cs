using UnityEngine;

/// <summary>
/// The credits panel. Its object stays active so it can be found by name; only its children are
/// shown and hidden.
/// </summary>
public class UIMenuCredits : MonoBehaviour
{
    void Start()
    {
        if (GameLogic.game == null || !(GameLogic.game.state is CreditsState))
        {
            HideMenu();
        }
    }

    public void ShowMenu()
    {
        SetChildrenActive(true);
    }

    public void HideMenu()
    {
        SetChildrenActive(false);
    }

    private void SetChildrenActive(bool active)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(active);
        }
    }
}
