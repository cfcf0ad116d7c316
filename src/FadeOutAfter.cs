/*
 * Fades a UI panel, and optionally its text and logo children, to transparent once the level has
 * run FadeAfter seconds. It then sets isFadedOut and disables the children. Subclasses can read
 * isFadedOut to react to the finished fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOutAfter : MonoBehaviour
{
    public float FadeAfter = 2;
    public float FadeSpeed = 2;
    public Color PanelColor = Color.black;
    public Color TextColor = Color.white;

    public bool isFadedOut;

    /// <summary>
    /// Fade progress: 0 is fully colored, and above 1 the fade is done. It grows by FadeSpeed per
    /// second, so FadeSpeed 2 fades in about half a second.
    /// </summary>
    private float fadeLerp = 0f;

    private Color panelEndCol = new Color(0, 0, 0, 0);

    Color panelNewCol, imageNewCol;

    public bool OnlyPanel = false;
    private Color textEndCol = new Color(1, 1, 1, 0);
    private Color textNewCol;

    void Start()
    {
        // With any children, the code expects child 0 to hold a Text and child 1 an Image.
        if (transform.childCount <= 0) //If the Panel has no children, set OnlyPanel to TRUE
        {
            OnlyPanel = true;
        }
    }


    public virtual void Update()
    {
        if (Time.timeSinceLevelLoad >= FadeAfter)
        {
            Fade();
        }
    }

    //Fade the screen away once the waiting time has passed
    private void Fade()
    {
        Image panelToFade = gameObject.GetComponent<Image>();
        // Colors are only written while progress is at most 1. The first frame past 1 goes to the
        // else branch instead.
        if (fadeLerp <= 1.0f)
        {
            //Lerp the PanelColor towards transparent
            panelNewCol = Color.Lerp(PanelColor, panelEndCol, fadeLerp);
            panelToFade.color = panelNewCol;

            if (!OnlyPanel)
            {
                //If there are Text or image elements, lerp those too
                Text contentToFade = gameObject.transform.GetChild(0).gameObject.GetComponent<Text>();
                Image logoToFade = gameObject.transform.GetChild(1).gameObject.GetComponent<Image>();

                // The text and the logo share one color, moving from TextColor toward transparent
                // white.
                textNewCol = Color.Lerp(TextColor, textEndCol, fadeLerp);
                contentToFade.color = textNewCol;
                logoToFade.color = textNewCol;
            }

            fadeLerp = fadeLerp + FadeSpeed * Time.deltaTime; //Calculate fading speed of color
        }

        else
        {
            // The isFadedOut guard makes this end step run once.
            if (!isFadedOut)
            {
                isFadedOut = true;

                if (!OnlyPanel)
                {
                    Text contentToFade = gameObject.transform.GetChild(0).gameObject.GetComponent<Text>();
                    Image logoToFade = gameObject.transform.GetChild(1).gameObject.GetComponent<Image>();

                    contentToFade.enabled = false;
                    logoToFade.enabled = false;
                }
            }
        }
    }
}
