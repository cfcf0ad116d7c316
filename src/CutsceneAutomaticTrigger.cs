/*
 * Starts the cutscene when a Player-tagged collider enters the trigger; if Character is set, only
 * that character counts. It falls back to a Cutscene on the same object and can turn the object to
 * face away from Character.
 */
using UnityEngine;

public class CutsceneAutomaticTrigger : MonoBehaviour
{
	public PlayerInputController Character;

	public Cutscene cutscene;

	public bool TurnToTrigger = true;

	private void Start()
	{
		if (cutscene == null)
		{
			cutscene = GetComponent<Cutscene>();
			if (cutscene == null)
			{
				Debug.LogError("No cutscene specified or found for cutscene interaction trigger on \"" + gameObject.name + "\"!");
			}
		}
	}

	private void OnTriggerEnter(Collider collider)
	{
		// Nothing happens while the cutscene is playing or once it has played.
		if (cutscene.IsPlaying || cutscene.HasBeenPlayed)
		{
			return;
		}

		if (collider.CompareTag("Player"))
		{
			if (Character != null && collider.gameObject.GetComponent<PlayerInputController>() != Character)
				return;
			cutscene.StartCutscene();
		}

		// Runs for any entering collider not turned away above, not only the player.
		if (TurnToTrigger && Character != null)
		{
			//Turn around to the player
			transform.LookAt(Character.transform.position);
			// After LookAt, the 180-degree yaw leaves the local forward axis pointing away from
			// Character.
			transform.rotation = transform.rotation * Quaternion.Euler(new Vector3(0, 180, 0));
		}
	}
}
