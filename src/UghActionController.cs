using System.Collections;
using UnityEngine;

public class UghActionController : PlayerActionController
{
	[Header("Pentachoron")]
	public bool HasPentachoron;
	public int PentachoronUnits;
	public PentachoronEffect PentachoronEffect;

	private bool pentachoronEffectPlaying; // the effect plays once until it has ended

	public void AddPentachoronUnits(int n)
	{
		PentachoronUnits += n;

		if (!pentachoronEffectPlaying && PentachoronEffect != null)
		{
			pentachoronEffectPlaying = true;
			PentachoronEffect.Spawn();
		}
	}

	// Called by the effect when it has ended, so the next addition plays it again
	public void ResetPentachoronTrigger()
	{
		pentachoronEffectPlaying = false;
	}

	// Ride on Bobo (parented, no physics) or get released
	public void HangOnBobo(GameObject bobo, bool hang)
	{
		Rigidbody rb = GetComponent<Rigidbody>();
		transform.parent = hang ? bobo.transform : null;
		rb.isKinematic = hang;
		rb.useGravity = !hang;
		// His movement rests while he rides, so it does not unparent him once Bobo leaves the ground
		GetComponent<PlayerMovementController>().enabled = !hang;
	}

	public void JumpOffBoboWithDelay(float seconds)
	{
		StartCoroutine("JumpOffBoboRoutine", seconds);
	}

	IEnumerator JumpOffBoboRoutine(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		HangOnBobo(null, false);
		GetComponent<PlayerMovementController>().Jump(Vector3.zero, true);
	}
}
