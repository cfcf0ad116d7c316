/*
 * Runs while the animator sits in the half-open state. On entry it creates a crouch trigger and a
 * blocking collider at the animator's object, parented under its first child. Ugh's collider
 * ignores the blocker. On exit both are destroyed. The null check recreates them on each re-entry,
 * because Unity's null comparison is true for destroyed objects.
 */
using UnityEngine;
using InControl;

public class StayHalfOpenBehaviour : StateMachineBehaviour {

    public GameObject
        crouchTriggerObject,
        boboPreventCollider;

    GameObject
        crouchTrigger,
        preventCollider,
        bobo,
        ugh;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        bobo = GameObject.Find("Bobo");
        // Ugh must exist by that name, since its collider is used below.
        ugh = GameObject.Find("Ugh");
        if (crouchTrigger == null)
        {
            //Instantiate Trigger that allows Players to Crouch

            crouchTrigger = Instantiate(crouchTriggerObject,animator.transform.position, Quaternion.identity ) as GameObject;

            crouchTrigger.transform.rotation = animator.transform.rotation;

            // Width is four times the animator's x scale; for example, x scale 1.5 gives 6. Height
            // and depth are 2.
            crouchTrigger.transform.localScale = new Vector3(animator.transform.localScale.x*2f*2f, 2, 2);
            crouchTrigger.transform.parent = animator.transform.GetChild(0).transform;

            //Instantiate Collider that prevent Bobo from Climbing over the Bench
            preventCollider = Instantiate(boboPreventCollider, animator.transform.position, Quaternion.identity) as GameObject;

            //Ignore Collion beween Human and Alien Controller
            Physics.IgnoreCollision(ugh.GetComponent<Collider>(), preventCollider.GetComponent<Collider>());

            preventCollider.transform.rotation = animator.transform.rotation;

            // Sized like the crouch trigger so both cover the same span.
            preventCollider.transform.localScale = new Vector3(animator.transform.localScale.x*2f * 2f, 2, 2);
            preventCollider.transform.parent = animator.transform.GetChild(0).transform;
        }
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Destroying both on exit keeps them from outliving the state.
        Destroy(preventCollider);
        Destroy(crouchTrigger);
    }
}
