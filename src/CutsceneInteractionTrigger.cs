/*
 * Each frame, starts the cutscene when interaction is pressed while Character is within
 * InteractionDistance, unless the cutscene is playing or has played. It falls back to a Cutscene
 * on the same object.
 */
using UnityEngine;

public class CutsceneInteractionTrigger : MonoBehaviour
{
	[Header("Interaction")]
	public PlayerInputController Character;

	public Cutscene cutscene;

	public float InteractionDistance = 3;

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

	private void Update()
	{
		if (cutscene.IsPlaying || cutscene.HasBeenPlayed)
		{
			return;
		}

		// Requires a controllable character, so interaction is ignored while another cutscene
		// holds control, and no pause menu
		if (Character.IsControllable && !GameLogic.game.data.gamePaused && InputManager.instance.Controls.InteractionDown)
		{
			// The check is inclusive, so a distance of exactly 3 with the default setting still
			// starts the cutscene.
			if (Vector3.Distance(Character.transform.position, this.transform.position) <= InteractionDistance)
			{
				cutscene.StartCutscene();
			}
		}
	}
}
