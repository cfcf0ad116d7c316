using UnityEngine;

// Require movement and action controller on player
[RequireComponent(typeof(PlayerMovementController))]
[RequireComponent(typeof(PlayerActionController))]
public class PlayerInputController : MonoBehaviour
{
	public Camera Cam;
	
	[Header("General")]
	public bool IsControllable = true; // is player currently under character control?
	public float InAirFriction = 0.8f;
	protected Vector3 input = Vector3.zero;
	public float Speed = 0.081f;
	
	[Header("Interaction")]
	public float InteractionRadius;
	public Vector3 InteractionOffset;
	
	// Components
	protected PlayerSuperController PSC;
	protected PlayerMovementController movement;
	protected PlayerActionController action;

	private Interactable currentInteractable;

	// Use this for initialization
	protected virtual void Start()
	{
		// If camera has not been assigned, use the main camera
		if (Cam == null)
		{
			Cam = Camera.main;
		}

		// Get and assign dependencies
		movement = GetComponent<PlayerMovementController>();
		action = GetComponent<PlayerActionController>();
		PSC = GetComponent<PlayerSuperController>();
	}
	
	// Update is called once per frame
	protected virtual void Update()
	{
		//check if we can read input from keyboard or gamepad
		if (CheckInput()) return;

		// Under the pause menu the character stands still and takes no input
		input = Vector3.zero;
		if (GameLogic.game.data.gamePaused) return;
		
		// Get movement input from horizontal and vertical axes
		input.x = InputManager.instance.Controls.AxisHorizontal;
		input.z = InputManager.instance.Controls.AxisVertical;
		// Only the horizontal plane is used; the y axis stays zero.
		input.y = 0f; //so jll doesn't fly
		
		// Jumping is allowed only on the ground and after more than half a second in PlayState, so
		// sandbox play never allows a jump here.
		if (InputManager.instance.Controls.JumpDown && movement.IsGrounded && checkPlayStateTime())
		{
			movement.Jump();
		}
		
		if (InputManager.instance.Controls.FartDown)
		{
			action.ActivateBodilyFunctions();
		}

		// Attack and interaction act only in play, not under the pause menu or in a cutscene, whose
		// confirm keys they share
		bool playing = GameLogic.game.state is PlayState || GameLogic.game.state is SandboxPlayState;
		if (InputManager.instance.Controls.AttackDown && playing)
		{
			action.Attack();
		}

		if (InputManager.instance.Controls.InteractionDown && interactable != null && playing)
		{
			Interact(interactable);
		}
	}

	// Act on the interactable in reach: push a button, toggle a lever, or (Ugh only) open an alien
	// barrier whose energy his pentachoron units cover
	private void Interact(Interactable target)
	{
		Button button = target.GetComponent<Button>();
		if (button != null && Vector3.Distance(transform.position, button.transform.position) <= button.InteractionDistance)
		{
			button.Push();
		}

		Lever lever = target.GetComponent<Lever>();
		if (lever != null)
		{
			lever.Toggle();
		}

		AlienBarrier barrier = target.GetComponent<AlienBarrier>();
		UghActionController ugh = action as UghActionController;
		if (barrier != null && ugh != null && !barrier.Activated && ugh.PentachoronUnits >= barrier.EnergyNeeded)
		{
			ugh.PentachoronUnits -= barrier.EnergyNeeded;
			barrier.Deactivate();
		}
	}

	private bool checkPlayStateTime()
	{
		if (GameLogic.game.state.ToString() == typeof(PlayState).Name)
		{
			PlayState state = GameLogic.game.state as PlayState;
			if (state.timeInPlayState > 0.5f)
			{
				return true;
			}
		}
		return false;
	}

	// Returns true if no user input should be recognized, otherwise false
	protected bool CheckInput()
	{
		// Is not controllable by user
		if (!IsControllable || !InputManager.instance.InputAllowed)
		{
			// Losing control turns following on and clears old queued jumps, so stale actions are
			// not replayed.
			if (!GetComponent<PlayerFollowController>().isActiveAndEnabled)
			{
				GetComponent<PlayerFollowController>().enabled = true;
				GetComponent<PlayerFollowController>().ActionList.Clear();
			}
			return true;
		}
		else
		{
			if (GetComponent<PlayerFollowController>().isActiveAndEnabled)
			{
				GetComponent<PlayerFollowController>().enabled = false;

			}
		}
		//is under user control
		return false;
	}
	
	// Physics update is called in assigned time intervalls
	protected virtual void FixedUpdate()
	{
		// This matches the check in CheckInput, so no physics movement happens while the follower
		// is in charge.
		if(!IsControllable || !InputManager.instance.InputAllowed) return;
		
		// Transform input relative to camera rotation
		Vector3 move = Cam.transform.right * input.x;
		move += Cam.transform.forward * input.z;
		// Removing the camera's pitch keeps the character from moving up or down when the camera
		// tilts.
		move.y = 0f; //so JLL doesn't fly away.

		if (movement.IsGrounded)
		{
			// Use normalized vector * speed * input magnitude
			move = move.normalized * Speed * input.magnitude;
		}
		else
		{
			// Use normalized vector * speed * input magnitude
			move = move.normalized * Speed * input.magnitude * InAirFriction;
		}

		if (IsControllable)
		{
			// A step is refused when it would leave the partner farther than MaximumPlayerDistance
			// + 5, unless the step brings the characters closer again.
			if (IsAllowedToMove(transform.position + move) == false)
			{
				return;
			}
		}

		// Pass it to movement function
		movement.Move(gameObject.GetComponent<Rigidbody>().position + (move));

		// Hint Controller
		interactable = HintController();
		if (interactable != null)
		{
			// The previous hint is hidden before another is shown, so only one hint is ever
			// visible.
			if (currentInteractable != null)
			{
				currentInteractable.HideHint();
			}
			currentInteractable = interactable;
			currentInteractable.ShowHint();
		}
		else if (interactable == null && currentInteractable != null)
		{
			// The reference is kept after hiding, so the same hint is hidden again each physics
			// step while nothing is in range.
			currentInteractable.HideHint();
		}
	}
	
	
	// Hint Controller
	Interactable interactable;

	// Show hint for current nearest interactive object
	private Interactable HintController()
	{
		RaycastHit[] hits = GetInteractionSphereHits();

		foreach (RaycastHit hit in hits)
		{
			// Only objects assigned to this character and active in the scene count; the first
			// match in hit order wins, which need not be the nearest.
			if (hit.collider.gameObject.GetComponent<Interactable>() != null 
				&& hit.collider.gameObject.activeSelf 
				&& hit.collider.gameObject.GetComponent<Interactable>().character == PSC)
			{
				// return first interactible object in front of character
				return hit.collider.gameObject.GetComponent<Interactable>();
			}
		}
		return null;
	}

	// Interaction in front of character
	public RaycastHit[] GetInteractionSphereHits()
	{
		// The cast goes along -forward, the character's facing direction, for a length of
		// InteractionRadius.
		return Physics.SphereCastAll(transform.position + transform.right * InteractionOffset.x + transform.up * InteractionOffset.y + transform.forward * InteractionOffset.z, InteractionRadius, -transform.forward, InteractionRadius);
	}

	private bool IsAllowedToMove(Vector3 nextPos)
	{
		Vector3 currentPos = PSC.FollowController.Target.transform.position;

		if (Vector3.Distance(currentPos, nextPos) < PlayerManager.instance.MaximumPlayerDistance + 5f)
		{
			//inside comfort zone
			return true;
		}

		if(Vector3.Distance(currentPos, nextPos) < Vector3.Distance(currentPos, transform.position))
		{
			//getting back into comfort zone
			return true;
		}

		return false;
	}

	// Interaction in front of character
	public RaycastHit GetInteractionSphereHit()
	{
		RaycastHit hit;
		Physics.SphereCast(transform.position + transform.right * InteractionOffset.x + transform.up * InteractionOffset.y + transform.forward * -InteractionOffset.z, InteractionRadius, -transform.forward, out hit, InteractionRadius);
		return hit;
	}

	// Interaction in front of character
	public RaycastHit[] GetInteractionRayHits()
	{
		return Physics.RaycastAll(transform.position + transform.right * InteractionOffset.x + transform.up * InteractionOffset.y + transform.forward * -InteractionOffset.z, -transform.forward, InteractionRadius);
	}

	// Interaction in front of character
	public RaycastHit GetInteractionRayHit()
	{
		RaycastHit hit;
		Physics.Raycast(transform.position + transform.right * InteractionOffset.x + transform.up * InteractionOffset.y + transform.forward * InteractionOffset.z, -transform.forward, out hit, InteractionRadius);
		return hit;
	}
}
