using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one music loop at a time on its AudioSource.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;

    public Dictionary<musicEnum, AudioClip> MusicLoops = new Dictionary<musicEnum, AudioClip>();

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

    /// <summary>
    /// Starts the loop for m unless it is already the source's clip, so the music does not restart.
    /// </summary>
    public void SetMusic(musicEnum m)
    {
        AudioSource source = GetComponent<AudioSource>();
        AudioClip clip = MusicLoops[m];
        if (source.clip == clip)
            return;

        source.clip = clip;
        source.loop = true;
        source.Play();
    }
}
