using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One field of the settings screen: its option texts and the chosen index, shown on the TextMesh.
/// </summary>
public class GameSetting : MonoBehaviour
{
    public List<string> GameSettingsList;
    /// <summary>
    /// Optional marker shown while this field is picked on the settings screen.
    /// </summary>
    public GameObject Highlight;

    private int currentGameSetting;

    public int CurrentGameSetting
    {
        get
        {
            return currentGameSetting;
        }
        set
        {
            currentGameSetting = value;
            TextMesh text = GetComponent<TextMesh>();
            if (text != null && value >= 0 && value < GameSettingsList.Count)
            {
                text.text = GameSettingsList[value];
            }
        }
    }

    public bool Selected
    {
        set
        {
            if (Highlight != null)
            {
                Highlight.SetActive(value);
            }
        }
    }
}
