/*
 * Animator state behaviour that fires each time the state's normalized time reaches the next
 * TimeSteps entry. Each firing plays a random footstep clip with varied volume and pitch and
 * spawns a random particle prefab at the character. TimeSteps holds fractions of one loop, and the
 * target advances entry by entry and across loops.
 */
using UnityEngine;
using System.Collections.Generic;
public class FootstepBehaviour : StateMachineBehaviour {

	public List<float> TimeSteps; //Relative to normalizedTime
	public List<AudioClip> FootstepAudioClips;
	public List<GameObject> ParticlePrefabs;

	private float nextTimeStep = 0;
	private int currentTimeStepIndex = 0;

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{

		if (TimeSteps.Count <= 0) {
			return;
		}

		currentTimeStepIndex = 0;
		nextTimeStep = TimeSteps [currentTimeStepIndex];
	}

	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (TimeSteps.Count <= 0) {
			return;
		}
		if (stateInfo.normalizedTime >= nextTimeStep) {
			//Sound
			PlayRandomSound (FootstepAudioClips, animator.gameObject.transform);
			//Particle
			if (ParticlePrefabs.Count > 0) {
				Instantiate (ParticlePrefabs [UnityEngine.Random.Range (0, ParticlePrefabs.Count)], animator.gameObject.transform.position, Quaternion.identity);
			}
			//Reset
			currentTimeStepIndex++;
			// With TimeSteps 0.2 and 0.7, firing at 0.7 wraps the index to 0, adds one loop and
			// yields 1.2. Adding the floor of normalizedTime keeps later loops offset, so firing
			// at 1.2 then gives 1.7.
			nextTimeStep = 0;
			if (currentTimeStepIndex >= TimeSteps.Count) {
				currentTimeStepIndex = 0;
				nextTimeStep++;
			}
			nextTimeStep += TimeSteps [currentTimeStepIndex] + Mathf.Floor (stateInfo.normalizedTime);
		}
	}

	public void PlaySound (AudioClip clip, Transform transform)
	{
		AudioObject footstep = AudioManager.PlayAudioClip (clip, transform, 1f, false, true);

		//Add some variation
		footstep.GetComponent<AudioSource> ().volume = UnityEngine.Random.Range (footstep.GetComponent<AudioSource> ().volume - 0.6f, footstep.GetComponent<AudioSource> ().volume - 0.4f);
		footstep.GetComponent<AudioSource> ().pitch = UnityEngine.Random.Range (footstep.GetComponent<AudioSource> ().pitch - 0.2f, footstep.GetComponent<AudioSource> ().pitch + 0.2f);
	}

	protected void PlayRandomSound (List<AudioClip> clips, Transform transform)
	{
		if (clips.Count > 0) {
			PlaySound (clips [UnityEngine.Random.Range (0, clips.Count)], transform);
		}
	}

}
