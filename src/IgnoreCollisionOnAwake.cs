using UnityEngine;

/// <summary>
/// Ignore the collision between the given GameObject and Itself who has the script attached to 
/// </summary>
public class IgnoreCollisionOnAwake : MonoBehaviour
{
	/// <summary>
	/// Must be assigned in the inspector. Both it and this object need a Collider, because Awake
	/// uses them unchecked.
	/// </summary>
	public GameObject Ugh; //Reference to the GameObject to ignore collisions with

	// Use this for initialization
	void Awake()
	{
		//Ignores the collision of the given GameObject and itself with Physics.IgnoreCollision()
		Physics.IgnoreCollision(Ugh.GetComponent<Collider>(), GetComponent<Collider>());
	}

	void Update()
	{
	}
}
