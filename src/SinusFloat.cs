using UnityEngine;

/// <summary>
/// Makes SinusFloat with given directions, sets the objects position 
/// </summary>
public class SinusFloat : MonoBehaviour
{

	public Vector3 Direction = new Vector3 (0f, 1f, 0f); //The direction, you need to have floatings
	public float Amplitude; //Higher values mean little bigger roundings
	public float Frequency; //Higher values mean more roundings

	private Vector3 newPos; //The new Vector3 position
	private Vector3 orig; //The origin position

	void Start ()
	{
		// Offsets are taken from this start position, so moving the object later pulls it back
		// toward its origin.
		orig = transform.position;
	}

	void Update ()
	{
		//Normal sinus function with time multiplied by the frequency, multiplied by the Amplitude
		float sinusValue = Mathf.Sin (Time.timeSinceLevelLoad * Frequency) * Amplitude;
		newPos = orig + Direction * sinusValue; //Add the amplified sinus value in the given direction and the origin vector
		// Lerping by deltaTime eases toward the sine target, so the object trails it instead of
		// snapping.
		transform.position = Vector3.Lerp (transform.position, newPos, Time.deltaTime); //Set the objects position lerped
	}
}
