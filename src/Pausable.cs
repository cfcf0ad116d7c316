/*
 * Keeps a static registry of every Pausable that has woken and not been destroyed, and pauses or
 * resumes them all at once, their AudioSources included.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks an object that the pause menu pauses; its AudioSource, if any, is paused with it.
/// </summary>
public class Pausable : MonoBehaviour
{
    private static List<Pausable> pausables = new List<Pausable>();

    public bool IsPaused { get; private set; }

    void Awake()
    {
        pausables.Add(this);
    }

    void OnDestroy()
    {
        pausables.Remove(this);
    }

    public static void PauseAll()
    {
        // A copy is walked so the list may change meanwhile; destroyed objects still listed
        // compare equal to null and are skipped.
        foreach (Pausable p in pausables.ToArray())
        {
            if (p != null)
                p.SetPaused(true);
        }
    }

    public static void ResumeAll()
    {
        foreach (Pausable p in pausables.ToArray())
        {
            if (p != null)
                p.SetPaused(false);
        }
    }

    private void SetPaused(bool paused)
    {
        // Set even when there is no AudioSource.
        IsPaused = paused;
        AudioSource source = GetComponent<AudioSource>();
        if (source == null)
            return;

        if (paused)
        {
            source.Pause();
        }
        else
        {
            source.UnPause();
        }
    }
}
