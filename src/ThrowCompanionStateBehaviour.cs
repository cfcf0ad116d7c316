/*
 * On entering the throw state, clears the animator's IsCarryingCompanion flag.
 */
using UnityEngine;

public class ThrowCompanionStateBehaviour : StateMachineBehaviour
{
	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool ("IsCarryingCompanion", false);
	}
}
