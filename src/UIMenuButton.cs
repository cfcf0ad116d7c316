using UnityEngine;

/// <summary>
/// One menu entry: its action and the highlight shown while it is selected.
/// </summary>
public class UIMenuButton : MonoBehaviour
{
    public UIMenuAction UIMenuAction;
    public GameObject Highlight;

    private bool selected;

    public bool Selected
    {
        get
        {
            return selected;
        }
        set
        {
            selected = value;
            if (Highlight != null)
            {
                Highlight.SetActive(value);
            }
        }
    }
}
