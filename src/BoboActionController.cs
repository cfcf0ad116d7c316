using System.Collections.Generic;
using UnityEngine;

public class BoboActionController : PlayerActionController
{
	[Header("Pulling up")]
	public List<AudioClip> PullUpAudioclips; // Random pull up audio clips
	public bool IsHanging; // is the companion hanging on Bobo?

	[Header("Carrying")]
	public float CompanionPlaceDistance = 1f; // how far beside Bobo a carried companion is set down

	// Set a carried companion (the partner) down beside Bobo, e.g. when a cutscene starts
	public void PlaceCompanion()
	{
		Animator anim = GetComponent<Animator>();
		if (!anim.GetBool("IsCarryingCompanion")) return;

		GameObject companion = GetComponent<PlayerFollowController>().Target;
		companion.transform.parent = null;
		companion.transform.position = transform.position + transform.right * CompanionPlaceDistance;

		Rigidbody rb = companion.GetComponent<Rigidbody>();
		rb.isKinematic = false;
		rb.useGravity = true;

		anim.SetBool("IsCarryingCompanion", false);
	}
}
