using UnityEngine;
using System.Collections;
//Pentachoron Controller
[RequireComponent(typeof(SphereCollider))]
public class AlienResource : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Determinates if the player has a pentachoron and the given player is Ugh
	/// </summary>
	/// <param name="Col">The collider which has entered the trigger</param>
	void OnTriggerEnter(Collider Col)
	{
		// Only objects carrying a PlayerInputController count; anything else entering the trigger
		// is ignored.
		if(Col.GetComponent<PlayerInputController>() != null)
		{
			if(Col.gameObject.name == "Ugh")
			{
				if(Col.gameObject.GetComponent<UghActionController>().HasPentachoron)
				{
					FlyToUgh(Col.gameObject);
					GameObject.Find("PentachoronHint").GetComponent<PentachoronHint>().Show(2f);
				}
			}
		}
	}

	void FlyToUgh(GameObject Ugh)
	{
		GetComponent<BoxCollider>().enabled = false;
		// Started by name so that StopCoroutine can stop it by the same string.
		StartCoroutine("FlyToUghRoutine",Ugh);
	}
	/// <summary>
	/// Fly the Pentachoron to Ugh in a arc
	/// </summary>
	/// <returns>A IEnumerator represents a coroutine</returns>
	/// <param name="Ugh">A gameobject representing Ugh</param>
	IEnumerator FlyToUghRoutine(GameObject Ugh)
	{
		//Make a loop to fly to ugh
		int i = 0;
		// Runs for at most 100 frames. The lerp factor grows as deltaTime * i, e.g. 1/60 * 30 =
		// 0.5, and Lerp clamps it at 1, so the object ends up on Ugh.
		while(i < 100)
		{
			//Fly the pentachoron to Ughs Position by using Time.deltaTime and lerping it from the pentachorons current position to Ughs position
			transform.position = Vector3.Lerp(transform.position,Ugh.transform.position, Time.deltaTime * i);
			//If the pentachoron arrives at ughs position add one pentachoron unit to ugh
			if(Vector3.Distance(transform.position, Ugh.transform.position) < 0.2f)
			{
				// Added only once: Destroy takes effect at the end of this frame, so the coroutine
				// does not resume after the yield.
				Ugh.GetComponent<UghActionController>().AddPentachoronUnits(1);
				Destroy(gameObject);
			}
			yield return null;
			i++;
		}
	}
}
