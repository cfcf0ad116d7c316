using System.Collections.Generic;
using UnityEngine;

// Require Animator on player
[RequireComponent (typeof (Animator))]
public class PlayerActionController : MonoBehaviour
{
	[Header("Health")]
	public float MaxHealth = 10f;
	public float MinHealth;
	[SerializeField, ReadOnly] private float health;
	
    [Header("Shrugging")]
	public List<AudioClip> ShrugAudioclips; // Random shrug audio clips

	[Header("Bodily functions")]
	public GameObject FarticlesPrefab;
	public Vector3 FarticlesOffset;
	public List<AudioClip> FartAudioclips; // Random fart audio clips

	[Space (10)]
	public List<AudioClip> BurpAudioclips; // Random burp audio clips

	[Header("Combat")]
	public List<AudioClip> HitAudioclips; // Random hit audio clips
	bool attackToggle; // Use for attack animation: left or right arm?
	public List<AudioClip> AttackAudioclips; // Random attack audio clips
	public GameObject DeadParticlesPrefab;
	public Vector3 DeadParticlesOffset;
	private GameObject deadParticles;
	public List<AudioClip> DieAudioclips; // Random die audio clips
	public List<AudioClip> ReviveAudioclips; // Random revive audio clips

	// Components
	protected Animator animator;

	#region Health Properties
	public float Health
	{
		get { return health; }
		set
		{
			// Any value at or below MinHealth is clamped and triggers Die, unless the character is
			// dead already.
			health = Mathf.Clamp(value, MinHealth, MaxHealth);
			
			// Die is reached on a lethal set of a living character, including the Start assignment
			// when MaxHealth was clamped down to MinHealth.
			if (health <= MinHealth && !animator.GetBool("IsDead"))
			{
                Die();
            }
		}
	}

	public bool IsDead
	{
		get { return health <= MinHealth; }
	}

	#endregion

	// Use this for initialization
	protected virtual void Start()
	{
		// Get and assign dependencies
		animator = GetComponent<Animator>();
		
		// Health is clamped to the range MinHealth to MaxHealth, so this bound is fixed before the
		// first assignment below.
		if (MinHealth < 0f)
		{
			MinHealth = 0f;
			Debug.Log("Min Health cannot be lower than 0. Min health is set to 0.");
		}

		if (MaxHealth < MinHealth)
		{
			MaxHealth = MinHealth;
			Debug.Log("Max Health cannot be lower than Min Health. Max Health is set to Min Health. The character will die instantly and its your fault :D");
		}
		
		// Runs after the bounds are corrected, so the setter clamps against valid limits.
		Health = MaxHealth;
	}

	// Update is called once per frame
	protected virtual void Update()
	{
		// Triggers are cleared every frame so a trigger that was set but not consumed cannot fire
		// a frame later.
		animator.ResetTrigger("IsShruggingTrigger");
		animator.ResetTrigger("IsFartingTrigger");
		animator.ResetTrigger("IsBurpingTrigger");
		animator.ResetTrigger("IsGettingHitTrigger");
		animator.ResetTrigger("IsAttackingLeftTrigger");
		animator.ResetTrigger("IsAttackingRightTrigger");
	} // end Update
	
	/* Aktivwerden der Körperfunktionen
	 * Entweder Furzen oder rülpsen
	 * */
    public void ActivateBodilyFunctions()
	{
		if (Utils.GameMath.Chance(50f))
		{ // Fart with 50% chance
			PlayRandomSound(FartAudioclips);
			PlayAnimationWithReset("IsFartingTrigger", "Fart");
			var charticles = Instantiate(FarticlesPrefab);
			// The offset is applied in local axes, so right, up and forward follow the character's
			// rotation; for example an offset of (0, 1, -0.5) means one unit up and half a unit
			// back.
			charticles.transform.position = transform.position + transform.right * FarticlesOffset.x + transform.up * FarticlesOffset.y + transform.forward * FarticlesOffset.z;
			charticles.transform.rotation = transform.rotation;
			charticles.transform.parent = transform;
		}
		else
		{ // Or burp
			PlayRandomSound(BurpAudioclips);
			PlayAnimationWithReset("IsBurpingTrigger", "Burp");
		}
	}

	// Attack by alternating hit animations 
	public void Attack()
	{
		PlayRandomSound(AttackAudioclips);
		
		if (attackToggle)
		{
			PlayAnimationWithReset("IsAttackingLeftTrigger", "AttackLeft");
		}
		else
		{
			PlayAnimationWithReset("IsAttackingRightTrigger", "AttackRight");
		}

		// Flipping after each call alternates the arms: right first, then left, then right again.
		attackToggle = !attackToggle;

		// Hit the first destroyable rock in reach
		foreach (RaycastHit hit in GetComponent<PlayerInputController>().GetInteractionSphereHits())
		{
			DestroyableRock rock = hit.collider.GetComponent<DestroyableRock>();
			if (rock != null)
			{
				rock.Hit();
				break;
			}
		}
	}
	
	public void GetHit(float damage)
	{
		Health -= damage;
		
		// Hit feedback is skipped when the blow was lethal, since Die has already played its own
		// sound.
		if (!IsDead)
		{
			PlayRandomSound(HitAudioclips);
			animator.SetTrigger("IsGettingHitTrigger");
		}
	}
	
	public void Die()
	{
		// Writes the backing field directly, because setting Health here would call Die again and
		// recurse.
		health = MinHealth;
		
		PlayRandomSound(DieAudioclips);

		animator.SetBool("IsDead", true);
		// The reference is overwritten on every call, so only the newest particle object is
		// destroyed later by Revive.
		this.deadParticles = Instantiate(DeadParticlesPrefab);
		this.deadParticles.transform.position = transform.position + transform.right * DeadParticlesOffset.x + transform.up * DeadParticlesOffset.y + transform.forward * DeadParticlesOffset.z;
		this.deadParticles.transform.rotation = transform.rotation;
		this.deadParticles.transform.parent = transform;
	}
	
	public void Revive()
	{		
		// Reviving goes through the setter; when MaxHealth equals MinHealth the health stays at
		// MinHealth.
		Health = MaxHealth;

		PlayRandomSound(ReviveAudioclips);
		
		animator.SetBool("IsDead", false);
		if (this.deadParticles != null)
		{
			Destroy(this.deadParticles);
		}
	}

	public void PlaySound(AudioClip clip)
	{
		AudioManager.PlayAudioClip(clip, this.transform);
	}

	/// <summary>
	/// An empty list plays nothing; Random.Range with integer bounds excludes the upper bound, so
	/// every index is valid.
	/// </summary>
	public void PlayRandomSound(List<AudioClip> clips)
	{
		if (clips.Count > 0)
			PlaySound(clips[Random.Range(0, clips.Count)]);
	}

	protected void PlayAnimationWithReset (string trigger, string name)
	{
		animator.SetTrigger(trigger);
		// Cross-fading straight to the state starts the animation at once over 0.2 seconds,
		// without waiting for the trigger transition.
		animator.CrossFade(name, 0.2f);
	}
}
