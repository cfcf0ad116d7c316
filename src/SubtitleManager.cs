using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the intro subtitles one after another while enabled. Kept across levels; the texts belong
/// to the Intro level, so destroyed ones are skipped.
/// </summary>
public class SubtitleManager : MonoBehaviour
{
    public static SubtitleManager instance;

    public List<UnityEngine.UI.Text> Subtitles;
    public float DisplayTime = 4f;
    public int currentSubtitleID;

    private int shownSubtitleID = -1;
    private float shownTime;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnEnable()
    {
        // The timer starts again for whatever subtitle is current when enabled.
        shownSubtitleID = -1;
    }

    void Update()
    {
        if (instance != this)
            return;

        // A change from outside restarts the timer.
        if (currentSubtitleID != shownSubtitleID)
        {
            shownSubtitleID = currentSubtitleID;
            shownTime = 0f;
        }

        shownTime += Time.deltaTime;
        if (shownTime >= DisplayTime && currentSubtitleID < Subtitles.Count)
        {
            currentSubtitleID++;
            shownSubtitleID = currentSubtitleID;
            shownTime = 0f;
        }

        ShowOnly(currentSubtitleID);
    }

    void OnDisable()
    {
        if (instance != this)
            return;

        ShowOnly(-1);
    }

    private void ShowOnly(int id)
    {
        if (Subtitles == null)
            return;

        for (int i = 0; i < Subtitles.Count; i++)
        {
            if (Subtitles[i] == null)
                continue;
            Subtitles[i].enabled = i == id;
        }
    }
}
