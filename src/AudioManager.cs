/*
 * Creates a new GameObject for each sound, with an AudioSource, an AudioObject and, if isPausable
 * is set, a Pausable. It places the object at a world position or under a parent transform, then
 * starts the clip through AudioObject.Play. The overloads that take no position or offset pass
 * Vector3.zero on, so every path goes through CreateAudioGameObject and the same Play call. The
 * returned AudioObject lets the caller stop the sound early.
 */
using System;
using UnityEngine;

public abstract class AudioManager
{
	/// <summary>
	/// Put in front of the clip name, so a clip named Step gives an object named "AudioObject
	/// Step".
	/// </summary>
	private static String prefix="AudioObject ";

	public static AudioObject PlayAudioClip(AudioClip clip, float spatialBlend=1, bool loop=false, bool isPausable=true){
		return PlayAudioClip (clip, Vector3.zero, spatialBlend, loop, isPausable);
	}

	public static AudioObject PlayAudioClip(AudioClip clip, Vector3 position, float spatialBlend=1, bool loop=false, bool isPausable=true){
		GameObject obj = CreateAudioGameObject (prefix+clip.name, isPausable);
		obj.transform.position = position;
		AudioObject audioObject = obj.GetComponent<AudioObject> ();
		audioObject.Play (clip, spatialBlend, loop);
		return audioObject;
	}
	
	public static AudioObject PlayAudioClip(AudioClip clip, Transform parent, float spatialBlend=1, bool loop=false, bool isPausable=true){
		return PlayAudioClip (clip, parent, Vector3.zero, spatialBlend, loop, isPausable);
	}

	public static AudioObject PlayAudioClip(AudioClip clip, Transform parent, Vector3 offset, float spatialBlend=1, bool loop=false, bool isPausable=true){
		GameObject obj = CreateAudioGameObject (prefix+clip.name, isPausable);
		// The parent is set before the position so the sound follows the parent afterwards. The
		// offset is a world-space vector added to the parent's world position and does not turn
		// with the parent.
		obj.transform.parent = parent;
		obj.transform.position = parent.position+offset;
		AudioObject audioObject = obj.GetComponent<AudioObject> ();
		audioObject.Play (clip, spatialBlend, loop);
		return audioObject;
	}
	
	private static GameObject CreateAudioGameObject(String name, bool isPausable=true){
		GameObject obj = new GameObject (name);
		obj.AddComponent<AudioSource> ();
		obj.AddComponent<AudioObject> ();
        if (isPausable)
        {
            obj.AddComponent<Pausable> ();
        }
		return obj;
	}
}
