/*
 * On leaving its animator state, enables the object's WalkAwayToPosition component.
 */
using UnityEngine;

public class WalkAwayBehaviour : StateMachineBehaviour {
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The animator's object must carry WalkAwayToPosition.
        animator.GetComponent<WalkAwayToPosition>().Active = true;
    }
}
