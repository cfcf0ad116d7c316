/*
 * Turns this object every physics step to face the camera, falling back to the main camera;
 * RotationAxis scales each component of the look direction.
 */
using UnityEngine;

public class BillboardOnCamera : MonoBehaviour 
{
	public Camera Cam;
	public Vector3 RotationAxis = Vector3.one;
	Quaternion newRot;

	void Awake ()
	{
		if (Cam == null) 
		{
			Cam = Camera.main;
		}
	}

	void FixedUpdate ()
	{
		var newRotDir = Cam.transform.position - this.transform.position;
		newRotDir.x *= RotationAxis.x;
		newRotDir.y *= RotationAxis.y;
		newRotDir.z *= RotationAxis.z;
		newRot = Quaternion.LookRotation (newRotDir);
		transform.rotation = newRot;
	}
	

}
