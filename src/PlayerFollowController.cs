/*
 * Steers a character that is not under user control toward its Target while the game is in play.
 * Queued jump actions come first: the character walks to each recorded position and repeats the
 * jump there. With an empty queue it walks after the Target whenever their heights are close.
 * Actions arrive through AddAction, which another character's movement controller calls when it
 * jumps. The component disables itself in Start, and PlayerInputController.CheckInput enables it
 * and clears the queue when user control is lost.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (PlayerInputController))]    
public class PlayerFollowController : MonoBehaviour
{
    public GameObject Target; // player to follow, the ball. kind of.
	/// <summary>
	/// Start overwrites this value with PlayerManager's MaximumPlayerDistance.
	/// </summary>
	[HideInInspector] public float MaxDistanceToTarget;

    /// <summary>
    /// Works as a queue: Update always replays the action at index 0 first.
    /// </summary>
    public List<Action> ActionList;

    public float ActionFollowThreshold; // how close double jumping should be to change level
    public float MovementFollowThreshold; // how close walking should be to change level

    private PlayerSuperController PSC;
    private float heightDifference;
    private float distanceToAction;

    public enum ActionType
    {
        JUMP
    }

    [System.Serializable]
    public struct Action
    {
        public ActionType type;
        public Vector3 position;
        public Vector3 velocity;
    }

    private void Start()
    {
        PSC = GetComponent<PlayerSuperController>();
        ActionList = new List<Action>();
        // Keeps Update from running until the input controller enables this component.
        enabled = false;

        MaxDistanceToTarget = PlayerManager.instance.MaximumPlayerDistance;
        // Stops the two characters from pushing each other.
        Physics.IgnoreCollision(GetComponent<Collider>(), Target.GetComponent<Collider>());

    }

    private void Update()
    {
        if (!PSC.InputController.IsControllable)
        {
            // The state is matched by type name; only PlayState and SandboxPlayState allow
            // following.
            if (GameLogic.game.state.ToString() == typeof(PlayState).Name || GameLogic.game.state.ToString() == typeof(SandboxPlayState).Name) //so it doesn't start following in cutscene or pause
            {
                // follow the queued actions first
                if (ActionList.Count > 0)
                {
                    heightDifference = transform.position.y - ActionList[0].position.y; // get height difference with target

                    Action action = ActionList[0];

                    distanceToAction = Vector3.Distance(transform.position, action.position);

                    // If the head action is not within ActionFollowThreshold in height, nothing
                    // happens this frame and the actions queued behind it wait.
                    if (Mathf.Abs(heightDifference) < ActionFollowThreshold)
                    {
                        MoveToTarget(action.position, true);
                        // Within 1 unit, the recorded velocity becomes the jump direction, the
                        // ground check is skipped, and the action is dequeued.
                        if (distanceToAction < 1.0f)
                        {
                            switch (action.type)
                            {
                                case ActionType.JUMP:
                                    PSC.MovementController.Jump(action.velocity, true);
                                    ActionList.Remove(action);
                                    break;
                            }
                        }
                    }
                } //end if
                else
                {
                    heightDifference = transform.position.y - Target.transform.position.y; // get height difference with target

                    if (Mathf.Abs(heightDifference) < MovementFollowThreshold)
                    {
                        MoveToTarget(Target.transform.position);
                    }
                }
            }
        }
    }

    private Vector3 GetRaycastTarget()
    {
        Vector3 rayLength;
        int modifier = 1;
        Ray ray;

        if (Target.transform.position.y > transform.position.y)
        {
            rayLength = (Target.transform.position) - transform.position;
            ray = new Ray(transform.position, rayLength);
        }
        else
        {
            rayLength = (transform.position - Target.transform.position);
            ray = new Ray(Target.transform.position, rayLength);
            modifier = 1;
        }

        RaycastHit hitInfo;
        Physics.Raycast(ray, out hitInfo, 1.0f, 11);
        Debug.DrawRay(hitInfo.point, hitInfo.normal * GetComponent<CapsuleCollider>().radius * modifier);

        Vector3 targetPos = hitInfo.point + hitInfo.normal * GetComponent<CapsuleCollider>().radius * modifier;

        return targetPos;
    }

    private bool CheckForFreeway()
    {
        Vector3 rayOffset = new Vector3(0.0f, GetComponent<CapsuleCollider>().height - 0.3f, 0.0f);

        Ray wayRay = new Ray(transform.position + rayOffset, transform.forward * -1f);
        Debug.DrawRay(transform.position + rayOffset, transform.forward * -1f);

        RaycastHit wayRayHit;
        Physics.Raycast(wayRay, out wayRayHit, 0.3f);

        if (wayRayHit.collider != null && !wayRayHit.collider.gameObject.CompareTag("Player"))
        {
            Debug.Log((wayRayHit.collider.gameObject.name + " is in my way..."));
            return false;
        }

        return true;
    }

    private void MoveToTarget(Vector3 TargetPos, bool isActionPosition = false, bool isDifferentLevel = false)
    {
        float distance = Vector3.Distance(TargetPos, transform.position);
        // InverseLerp clamps the distance to 0..1 of MaxDistanceToTarget. With a maximum of 10 and
        // a distance of 4 toward an action position, the factor is 0.4 + 0.5 + 0.75 = 1.65 times
        // Speed.
        float frac = Mathf.InverseLerp(0f, MaxDistanceToTarget, distance);

        float distance_frac = frac;
        if (isActionPosition)
        {
            distance_frac += 0.5f;
        }
        if (distance_frac < 0)
        {
            distance_frac = 0;
        }

        Vector3 nextPos = Vector3.zero;
        // Otherwise nextPos stays zero, normalizes to zero, and Move gets the current position, so
        // the character only turns in place.
        if (distance > MaxDistanceToTarget || isActionPosition || isDifferentLevel)
        {
            nextPos = (TargetPos - transform.position);
        }

        distance_frac += 0.75f;

        PSC.MovementController.Move(transform.position + (nextPos.normalized * PSC.InputController.Speed * distance_frac));

        // if player has no target then just rotate towards target
        if (nextPos == Vector3.zero)
        {
            // Turns halfway toward the target each frame; the direction is negated because the
            // character's front faces along -forward, as in the movement controller's Move.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation((TargetPos - transform.position) * -1f), 0.5f);
        }
    }

    // queue an action if the target is on the same level
    public void AddAction(ActionType type, Vector3 Position, Vector3 Velocity)
    {
        // The action is queued only if this character's height is within ActionFollowThreshold of
        // its Target's height when the action is recorded.
        heightDifference = transform.position.y - Target.transform.position.y;
        if(Mathf.Abs(heightDifference) < ActionFollowThreshold)
        {
            Action action;
            action = new Action();
            action.type = type;
            action.position = Position;
            action.velocity = Velocity;
            ActionList.Add(action);
        }
    }
}
