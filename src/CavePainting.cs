/*
 * Shows a hint line from a CSV text table as subtitles while the active player's collider touches
 * a visible painting. Each painting reads its own Row from the grid held by the nested data class.
 * The static activeCavePainting lets one painting own the subtitle text at a time. The grid is
 * reloaded whenever language or control settings are applied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils.Settings;

public class CavePainting : MonoBehaviour
{
    /// <summary>
    /// Painting whose text is shown. Other paintings return early while it is set, so they cannot
    /// clear its subtitle.
    /// </summary>
    public static CavePainting activeCavePainting = null;

    public int Row;

    private Text subtitles;
    private Renderer renderer;

    void Start()
    {
        subtitles = GameObject.Find("Subtitle").GetComponent<Text>();

        renderer = GetComponent<Renderer>();
    }

    void Update()
    {
        if (activeCavePainting != null && activeCavePainting != this)
            return;

        if (renderer.isVisible)
        {
            // The second collider on this object is the touch zone, so the object needs at least
            // two colliders.
            if (GetComponents<Collider>()[1].bounds.Intersects(PlayerManager.instance.GetActivePlayer().GetComponent<Collider>().bounds))
            {
                activeCavePainting = this;

                // Reads column LanguageId+1 at this painting's Row; for example, LanguageId 0
                // reads column 1.
                string word = CavePaintingData.Strings[Settings.GetSetting<LanguageSettings>().LanguageId+1, Row];
                word = word.Replace("<b>", "<b><color=#ffc04dff>").Replace("</b>", "</color></b>");
                subtitles.text = word;
                return;
            }
        }

        // Reached when the painting is hidden or not touched, which releases ownership and blanks
        // the subtitle.
        activeCavePainting = null;
        subtitles.text = string.Empty;
    }

    class CavePaintingData
    {
        public static List<TextAsset> TextReferences;
        public static string[,] Strings;

        /// <summary>
        /// Runs on first access to Strings. Index 0 of TextReferences is the mouse/keyboard help
        /// and index 1 is the controller help, matching ControlSchemeId.
        /// </summary>
        static CavePaintingData()
        {
            TextReferences = new List<TextAsset>();
            TextReferences.Add(Resources.Load<TextAsset>("Text/help_mouse_keyboard"));
            TextReferences.Add(Resources.Load<TextAsset>("Text/help_controller"));

            LoadStrings(null, EventArgs.Empty);
            Settings.GetSetting<LanguageSettings>().Applied += LoadStrings;
            Settings.GetSetting<ControlsSettings>().Applied += LoadStrings;
        }

        static void LoadStrings(object sender, EventArgs e)
        {
            // Ignores its arguments, so the static constructor can call it directly with null.
            Strings = CSVReader.SplitCsvGrid(TextReferences[Settings.GetSetting<ControlsSettings>().ControlSchemeId].text);
        }
    }
}
