using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof (Animator), typeof (Rigidbody))]
public class PlayerMovementController : MonoBehaviour
{
	protected Rigidbody rigidbody;
	protected Animator animator;

	private bool isGrounded; // true when objects stands on the ground
	
	[Header("Jump Clips")]
	public List<AudioClip> JumpAudioClips; // Random jump audio clips
	public float TurnSpeed = 6f; // Speed of turning
	public float JumpForce = 200f; // Power of jump with high power for large masses and low power for small masses
	
	public float RayLength = 0.04f; // radius of grounded raycast
	[Range (4f, 64f)]
	public int SlopeRaysAmount = 8; // amount of grounded raycasts to detect steep slopes
	
	
	// Isgrounded getter
	public bool IsGrounded
	{
		get { return isGrounded; }
	}

	// Use this for initialization
	protected virtual void Start()
	{
		// Get and assign components
		rigidbody = GetComponent<Rigidbody>();
		animator = GetComponent<Animator>();
	}

	protected virtual void ResetParent(RaycastHit hit)
	{
		// if we are grounded, then possibly move on a moving platform
		if (isGrounded)
		{
			// check if we are even on a moving platform
			if (hit.transform.parent != null && hit.transform.parent.gameObject.GetComponent<MovingPlatform>() != null)
			{
				transform.parent = hit.transform; // move player making him child onto platform
			}
		}
		else
		{
			// reset parent if not grounded
			if (transform.parent != null)
			{
				transform.parent = null;
			}
		}
	}
	
	// Update is called in assigned time intervalls
	protected virtual void FixedUpdate()
	{
		// Calculate distance to ground
		RaycastHit hit;
		// One short ray straight down from the pivot; RayLength is small, so the pivot must sit at
		// the feet.
		isGrounded = Physics.Raycast(transform.position, -Vector3.up, out hit, RayLength);

		// cast little circles around the ray to slightly detect steeper slopes
		if (!isGrounded)
		{
			// Two rings of rays, at half the capsule radius and at the full radius, catch ground
			// on slopes that miss the center ray.
			Vector3 offset = transform.forward * GetComponent<CapsuleCollider>().radius / 2f;
			Vector3 offset2 = transform.forward * GetComponent<CapsuleCollider>().radius;
			bool hasHit = false;

			for (int i = 0; i < SlopeRaysAmount; i++)
			{
				// The angle step grows with i and each rotation builds on the last, so the ring
				// positions are not evenly spaced.
				offset = Quaternion.AngleAxis((360f / SlopeRaysAmount) * i, Vector3.up) * offset;
				hasHit = Physics.Raycast(transform.position + offset, -Vector3.up, out hit, RayLength);

				if (hasHit) break;
				else
				{
					Debug.DrawLine(transform.position + offset, transform.position + offset + (-Vector3.up * RayLength), Color.yellow, 0.01f, true);
				}

				offset2 = Quaternion.AngleAxis((360f / SlopeRaysAmount) * i, Vector3.up) * offset2;
				hasHit = Physics.Raycast(transform.position + offset2, -Vector3.up, out hit, RayLength);

				if (hasHit) break;
				else
				{
					Debug.DrawLine(transform.position + offset2, transform.position + offset2 + (-Vector3.up * RayLength), Color.yellow, 0.01f, true);
				}
			}

			isGrounded = hasHit;
		}

		// Uses the last raycast hit; when nothing was hit the character is unparented from any
		// moving platform.
		ResetParent(hit);
	}

	// Stop the character's velocity when leaving a boulder
	protected void OnCollisionExit(Collision collision)
	{
		if (collision.gameObject.name.StartsWith("Boulder"))
		{
			rigidbody.velocity = Vector3.zero;
		}
	}

	// Move character rigidbody and animator to new position
	public void Move(Vector3 newPosition)
	{
		if (!enabled) return;

		// Lerp speed to current velocity and set speed for idle and walk/run animation
		float speed = Vector3.Distance(rigidbody.position, newPosition);
		float verticalSpeed = rigidbody.velocity.y;
		
		// Look rotation points from the target back to the rigidbody, so the model's back faces
		// the walking direction.
		if (newPosition != rigidbody.position)
		{
			var step = TurnSpeed * Time.deltaTime;
			var newRot = Quaternion.LookRotation(rigidbody.position - newPosition, Vector3.up);

			rigidbody.MoveRotation(Quaternion.Lerp(rigidbody.rotation, newRot, step));
			rigidbody.MovePosition(newPosition);
		}
		// Animation speed uses the previous frame's Speed value, since it is read before the new
		// one is set.
		animator.speed = animator.GetFloat("Speed") * 1.8f + 0.8f; // walking animation is slightly faster at the end
		animator.SetFloat("Speed", speed);
		animator.SetFloat("VerticalSpeed", verticalSpeed);
		animator.SetBool("IsGrounded", isGrounded);
	}
	
	// move to fixed target with a Coroutine
	public void MoveToTarget(Vector3 targetPosition)
	{
		// Started by string name so that StopMoveToTargetRoutine can stop it by the same name.
		StartCoroutine("MoveToTargetRoutine", targetPosition);
	}

	// Stop Coroutine
	public void StopMoveToTargetRoutine()
	{
		StopCoroutine("MoveToTargetRoutine");
	}

	// Routine that moves character slowly towards target
	private IEnumerator MoveToTargetRoutine(Vector3 targetPosition)
	{
		float deltaSpeed = 1;
		float distance = Vector3.Distance(transform.position, targetPosition);

		// While outside of distance threshold move
		while (transform.position != targetPosition && distance > 0.2f)
		{
			deltaSpeed = Vector3.Distance(rigidbody.position, targetPosition);
			// Each step covers 20 percent of the remaining distance, so the move slows down as it
			// nears the target and ends within 0.2 units.
			Vector3 nextPos = (targetPosition - transform.position).normalized * 0.2f * deltaSpeed;
			deltaSpeed = Vector3.Distance(rigidbody.position, transform.position + nextPos);
			float deltaVerticalSpeed = rigidbody.velocity.y;

			if (targetPosition != rigidbody.position)
			{
				rigidbody.MovePosition(transform.position + nextPos);
			}
			else
			{
				break;
			}

			animator.speed = animator.GetFloat("Speed") * 1.8f + 0.8f;
			animator.SetFloat("Speed", deltaSpeed);
			animator.SetFloat("VerticalSpeed", deltaVerticalSpeed);
			animator.SetBool("IsGrounded", isGrounded);
			distance = Vector3.Distance(transform.position, targetPosition);

			yield return null;
		}
	}

	// Jump
	public void Jump()
	{
		Jump(Vector3.zero);
	}

	public void Jump(Vector3 jumpDir, bool byPassGrounded = false)
	{
		if(!enabled) return;

		//adding my jump action to the target boulder, that contains the others's actions.
		if (GetComponent<PlayerInputController>().IsControllable)
		{
			Animator ani = GetComponent<Animator>();
			// Jump velocity leans forward by the current Speed times 5, with an upward part of
			// 1.3, since the model's forward axis points backward.
			Vector3 velocity = transform.forward * ani.GetFloat("Speed") * -5f + (Vector3.up * 1.3f);

			GetComponent<PlayerFollowController>().Target.GetComponent<PlayerFollowController>().AddAction(PlayerFollowController.ActionType.JUMP, transform.position, velocity);
		}

		if (IsGrounded || byPassGrounded)
		{
			// play audio
			PlayRandomSound(JumpAudioClips);

			Vector3 direction;
			if (jumpDir == Vector3.zero)
			{
				direction = Vector3.up; // jump upwards
			}
			else
			{
				direction = jumpDir;
			}
			
			// Multiplying by mass gives the same jump speed change for any body mass.
			rigidbody.AddForce(direction * JumpForce * rigidbody.mass);
		}
	}

	public void PlaySound(AudioClip clip)
	{
		AudioManager.PlayAudioClip(clip, transform);
	}

	protected void PlayRandomSound(List<AudioClip> clips)
	{
		if (clips.Count > 0)
			PlaySound(clips[Random.Range(0, clips.Count)]);
	}
}
