using UnityEngine;

/// <summary>
/// Moves between StartPosition and EndPosition along Curve, driven by a progress value t kept in
/// [0, 1].
/// </summary>
public class MovingPlatform : Mechanism
{
	public AnimationCurve Curve;

	public Vector3 StartPosition;

	public Vector3 EndPosition;

	public float Speed;

	public bool Cycle;

	public GameObject ActiveRepresentation;
	public GameObject NotActiveRepresentation;

	public Vector3 lastPosition;
	public bool isMovingToDown;

	[HideInInspector]
	public Vector3 Dir = Vector3.zero;

	[HideInInspector]
	public float Target;

	public float t = 0;

	private void Start()
	{
		// start platform at specific position on level start
		transform.position = StartPosition;

		Target = 1;
	}

	private void Update()
	{
		if (Cycle)
		UpdateCycling();
		else
		UpdateNonCycling();
	}

	private void UpdateCycling()
	{
		if (!Activated) return;

		// Exact equality works because Move clamps t to exactly 0 or 1 at either end, so the
		// target flips only once the platform has fully arrived.
		if (t == Target)
		{
			Target = (Target == 0 ? 1 : 0);
		}

		Move();
	}

	private void UpdateNonCycling()
	{
		// Without cycling the platform goes to the end while activated and back to the start
		// otherwise, stopping wherever it is when the state changes.
		Target = (Activated ? 1 : 0);

		Move();
	}

	private void Move()
	{

		if (Target == 0)
		{
			// t changes by Speed per second, so Speed 0.5 takes 2 seconds for a full run at any
			// frame rate.
			t -= Speed * Time.deltaTime;

			if (t < 0)
			{
				t = 0;
			}
		}
		else
		{
			t += Speed * Time.deltaTime;

			if (t > 1)
			{
				t = 1;
			}
		}

		Vector3 newPos = Utils.Ease.GetEase(Curve, t, StartPosition, EndPosition);
		// Dir points from the new position back to the old one, i.e. opposite to the movement this
		// frame.
		Dir = transform.position - newPos;
		transform.position = newPos;
	}

	//updates the materials when needed
	public void UpdateRepresentation()
	{
		if (Activated)
		{
			NotActiveRepresentation.SetActive(false);
			ActiveRepresentation.SetActive(true);
		}
		else
		{
			ActiveRepresentation.SetActive(false);
			NotActiveRepresentation.SetActive(true);
		}
	}

	override public void UpdateState()
	{
		base.UpdateState();
		UpdateRepresentation();
	}
	
	//make Player and Boulder a child of the platform, so they will move also
	void OnCollisionEnter(Collision coll)
	{
		if (coll.gameObject.CompareTag("Player") || coll.gameObject.CompareTag("Boulder"))
		{
			// Parenting carries riders with the platform, since position is set directly rather
			// than through physics.
			coll.transform.parent = transform;
		}
	}

	//make the Player again a noraml instance of the game
	void OnCollisionExit(Collision coll)
	{
		// Unparents only what the platform carries.
		if (coll.transform.parent == transform)
		{
			coll.transform.parent = null;
		}
	}

	bool isMovingDown()
	{
		if (transform.position.y - lastPosition.y > 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
