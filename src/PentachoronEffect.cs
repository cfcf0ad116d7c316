/*
 * Shows a spinning object that rises from where it was spawned and then sinks back. Spawn shows
 * the child meshes, records spawnPos and starts the raise coroutine; when the raise ends, the
 * lower coroutine starts, hides the meshes again and tells Ugh to reset its pentachoron trigger.
 */
using UnityEngine;
using System.Collections;

public class PentachoronEffect : MonoBehaviour
{
	public UghActionController Ugh;
	public float InitalRotationSpeed;
	public float RotationAcceleration;

	public float RaiseHeight;
	public float RaiseSpeed;

	private Vector3 spawnPos;

	private void Start()
	{
		// The meshes are hidden at start only when the parent object is named "Ugh"; anywhere else
		// they keep the renderer state they were placed with.
		if(transform.parent != null && transform.parent.gameObject.name.Equals("Ugh"))
		{
			DisableMesh();
		}
	}

	void DisableMesh()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			// Each direct child is expected to carry a MeshRenderer.
			transform.GetChild(i).gameObject.GetComponent<MeshRenderer>().enabled = false;
		}
	}

	public void EnableMesh()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.GetComponent<MeshRenderer>().enabled = true;
		}
	}
	
	public void Spawn()
	{
		EnableMesh();

		// Both coroutines measure against spawnPos, so it has to be recorded before the raise
		// starts.
		spawnPos = transform.position;
		RaisePentachoron(RaiseHeight);
	}

	void RaisePentachoron(float RaiseHeight)
	{
		StartCoroutine("RaisePentachoronRoutine", RaiseHeight);
	}
	
	IEnumerator RaisePentachoronRoutine(float RaiseHeight)
	{
		float t = 0;

		Vector3 endPos = spawnPos;
		endPos.y += RaiseHeight;

		Vector3 rotationAngle = new Vector3(0, InitalRotationSpeed, 0);
		Vector3 normalizedAddition = new Vector3(0, 1, 0);

		// The loop stops 0.05 short of the peak because Slerp reaches endPos only when t reaches
		// 1; with RaiseHeight 2 it ends once y passes spawnPos.y + 1.95.
		while (transform.position.y < spawnPos.y + RaiseHeight - 0.05f)
		{
			transform.position = Vector3.Slerp(spawnPos, endPos, t);
			// The spin per frame is InitalRotationSpeed degrees plus an extra amount that starts
			// at 1 and grows by RotationAcceleration per second, so the object spins faster as it
			// rises.
			transform.Rotate(rotationAngle + normalizedAddition);
			normalizedAddition += new Vector3(0, 1, 0) * RotationAcceleration * Time.deltaTime;
			t += Time.deltaTime * RaiseSpeed;
			yield return null;
		}

		LowerPentachoron();
	}

	void LowerPentachoron()
	{
		StartCoroutine("LowerPentachoronRoutine");
	}

	IEnumerator LowerPentachoronRoutine()
	{
		float t = 0;

		Vector3 endPos = spawnPos;

		// On the way down the spin runs the other way, and the extra amount shrinks each second.
		Vector3 rotationAngle = new Vector3(0, -InitalRotationSpeed, 0);
		Vector3 normalizedAddition = new Vector3(0, 1, 0);

		while (transform.position.y > spawnPos.y + 0.05f)
		{
			// This Slerp starts from the current position, so each frame covers a growing share of
			// the remaining gap; the loop ends 0.05 above spawnPos.
			transform.position = Vector3.Slerp(transform.position, endPos, t);
			transform.Rotate(rotationAngle + normalizedAddition);
			normalizedAddition -= new Vector3(0, 1, 0) * RotationAcceleration * Time.deltaTime;
			t += Time.deltaTime * RaiseSpeed;
			yield return null;
		}

		DisableMesh();

		if (Ugh != null)
		{
			Ugh.ResetPentachoronTrigger();
		}
	}
}
