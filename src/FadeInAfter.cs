using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades this panel's Image in, FadeAfter seconds after the component is enabled, then changes to
/// EndGameState once. Starts disabled; the end FloatingPlatform enables it.
/// </summary>
public class FadeInAfter : MonoBehaviour
{
    public float FadeAfter;
    public float FadeSpeed = 1;
    public Color PanelColor = Color.black;

    private float enabledTime;
    private float fadeLerp;
    private bool endGameStarted;

    void Awake()
    {
        // The panel stays invisible until the fade begins.
        Image panel = GetComponent<Image>();
        if (panel != null)
        {
            panel.color = Transparent();
        }
    }

    void Update()
    {
        // Update runs only while enabled, so this counts the time since it was enabled.
        enabledTime += Time.deltaTime;
        if (enabledTime < FadeAfter)
            return;

        if (fadeLerp < 1f)
        {
            fadeLerp = Mathf.Min(fadeLerp + FadeSpeed * Time.deltaTime, 1f);
            GetComponent<Image>().color = Color.Lerp(Transparent(), PanelColor, fadeLerp);
        }
        else if (!endGameStarted)
        {
            endGameStarted = true;
            GameLogic.game.changeState(new EndGameState());
        }
    }

    private Color Transparent()
    {
        return new Color(PanelColor.r, PanelColor.g, PanelColor.b, 0f);
    }
}
