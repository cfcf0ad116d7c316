/*
 * While the pull-up state runs, root motion drives the character and its rigidbody is kinematic
 * without gravity, and input is blocked for the state's length. On entry it plays a pull-up sound
 * and tells the follow target to hang on this object. Each update detaches it from any parent. On
 * exit, physics and root motion are restored, hanging and IsPullingUp are cleared, and the target
 * jumps off after 0.3 seconds.
 */
using UnityEngine;

public class PullUpStateBehaviour : StateMachineBehaviour
{
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		var rb = animator.gameObject.GetComponent<Rigidbody> ();
		rb.isKinematic = true;
		rb.useGravity = false;
		InputManager.instance.BlockInputForSeconds (stateInfo.length);
		animator.applyRootMotion = true;

		var boboController = animator.gameObject.GetComponent<BoboActionController> ();
		boboController.PlayRandomSound (boboController.PullUpAudioclips);

		//check if target is above bobo return (happens sometimes)
		var playerTarget = animator.gameObject.GetComponent <PlayerFollowController> ().Target;
		// Only HangOnBobo is skipped when the target is over one unit higher; the physics change,
		// input block and sound above are already applied.
		if (playerTarget.transform.position.y - 1f > animator.gameObject.transform.position.y) {
			return;
		}

		playerTarget.GetComponent<UghActionController> ().HangOnBobo (animator.gameObject, true);
	}

	override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (animator.gameObject.transform.parent != null) {
			animator.gameObject.transform.parent = null;
		}
	}

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		var rb = animator.gameObject.GetComponent<Rigidbody> ();
		rb.isKinematic = false;
		rb.useGravity = true;
		animator.gameObject.GetComponent<BoboActionController> ().IsHanging = false;
		animator.applyRootMotion = false;
		animator.SetBool ("IsPullingUp", false);

		var playerTarget = animator.gameObject.GetComponent <PlayerFollowController> ().Target;
		playerTarget.GetComponent<UghActionController> ().JumpOffBoboWithDelay (0.3f);
	}
}
