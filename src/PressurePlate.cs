using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Activates when the summed mass of rigidbodies touching the plate reaches NeededMass.
/// </summary>
public class PressurePlate : Actuator
{

	/// <summary>
	/// Needed mass for triggering the plate. Defined in kg.
	/// </summary>
	public float NeededMass;

	/// <summary>
	/// Holds all rigidbodies currently colliding with the plate.
	/// </summary>
	private List<Rigidbody> Rigidbodies;

	private void Awake()
	{
		if (Rigidbodies == null)
		{
			Rigidbodies = new List<Rigidbody>();
		}
	}
		
	void FixedUpdate()
	{
		// Iterates over a copy because entries are removed from Rigidbodies inside the loop.
		List<Rigidbody> iterationList = new List<Rigidbody>(Rigidbodies);

		foreach (Rigidbody r in iterationList)
		{
			// Leaving is detected by bounds overlap each physics step, as there is no trigger-exit
			// handler; a destroyed body leaves too.
			if (r == null || !GetComponent<Collider>().bounds.Intersects(r.GetComponent<Collider>().bounds) && Rigidbodies.Contains(r))
			{
				Rigidbodies.Remove(r);
			}
		}

		UpdateState();
	}

	void OnTriggerEnter(Collider coll)
	{
		Rigidbody rigidbody = coll.gameObject.GetComponent<Rigidbody>();

		// The Contains check keeps a body from being counted twice when it re-enters while still
		// listed.
		if (rigidbody != null && !Rigidbodies.Contains(rigidbody))
		{
				Rigidbodies.Add(rigidbody);
		}

		UpdateState();
	}

	private void UpdateState()
	{
		float totalMass = 0;

		foreach (Rigidbody rb in Rigidbodies)
		{
			totalMass += rb.mass;
		}

		// With NeededMass 10, bodies of 4 kg and 6 kg together activate the plate.
		bool newState = totalMass >= NeededMass;

		if (newState != Activated)
		{
			Activated = newState;
		}
	}
}
