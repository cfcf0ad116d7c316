/*
 * Mechanism that shows its state by swapping one material slot of its renderer after a delay. Each
 * UpdateState recomputes the state from the actuators, then starts a coroutine that after
 * LightUpDelay seconds writes the on or off material into slot LightBulbMaterialID and reassigns
 * the array. Start caches the materials and applies the initial state the same way.
 */
using UnityEngine;
using System.Collections;

public class IndicatorLamp : Mechanism {

    public int LightBulbMaterialID;

    public Material LightOffMaterial;
    public Material LightOnMaterial;
    private Material[] Mats;

    public float LightUpDelay = 1.0f;


	// Use this for initialization
	void Start ()
    {

        Mats = GetComponent<MeshRenderer>().materials;
        UpdateRepresentation();
	}


    public void UpdateRepresentation()
    {
        if (Activated)
        {
            TurnLightOnWithDelay(LightUpDelay);
        }
        else
        {
            TurnLightOffWithDelay(LightUpDelay);


        }
    }

    void TurnLightOnWithDelay(float delay)
    {
        StartCoroutine("TurnLightOnWithDelayRoutine", delay);
    }
    void TurnLightOffWithDelay(float delay)
    {
        StartCoroutine("TurnLightOffWithDelayRoutine", delay);
    }

    IEnumerator TurnLightOnWithDelayRoutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        Mats[LightBulbMaterialID] = LightOnMaterial;
        // Reassigning is needed because Renderer.materials hands out a copy; editing Mats alone
        // wouldn't change what is drawn.
        GetComponent<Renderer>().materials = Mats;        
    }
    IEnumerator TurnLightOffWithDelayRoutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        Mats[LightBulbMaterialID] = LightOffMaterial;
        GetComponent<Renderer>().materials = Mats;

    }

    public override void UpdateState()
    {
        base.UpdateState();
        UpdateRepresentation();
    }
}
