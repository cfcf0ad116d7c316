/*
 * Controls the lifetime of one sound. Play sets up and starts the AudioSource found in Awake, and
 * Update destroys the whole GameObject once playback stops, unless a Pausable on it reports that
 * it is paused.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioObject : MonoBehaviour
{
	private AudioSource audioSource;
	private bool audioStarted;
	
	public AudioObject ()
	{
	}

	public void Awake(){
		audioSource = gameObject.GetComponent<AudioSource> ();
	}
	
	public void Update(){
		bool isNotPaused = true;
		if (GetComponent<Pausable>()!=null) {
			isNotPaused = !GetComponent<Pausable>().IsPaused;
		}
		// audioStarted keeps the object alive until Play has run. A looping clip keeps isPlaying
		// true, so it lasts until Stop.
		if (!audioSource.isPlaying && audioStarted && isNotPaused) {
			UnityEngine.Object.Destroy (gameObject);
		}
	}

	public void Play(AudioClip clip, float spatialBlend, bool loop){
		audioSource.spatialBlend = spatialBlend;
		audioSource.loop = loop;
		audioSource.clip = clip;
		audioSource.dopplerLevel = 0;
		audioSource.Play ();
		audioStarted = true;
	}
	
	public void Stop(){
		audioSource.Stop ();
		UnityEngine.Object.Destroy (gameObject);
	}
}
