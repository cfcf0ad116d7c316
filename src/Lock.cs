/*
 * Mechanism for a door-like object that opens when all its actuators are activated. UpdateState
 * lets the base class recompute the state, sets the Animator's Open bool to match, counts the
 * currently activated actuators and, when SpecialUghOpening is set, flips the SpecialUghDoor bool.
 * Start records the starting position, sizes a per-actuator flag list and applies the initial
 * state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;


public class Lock : Mechanism
{
    public bool SpecialUghOpening;
    public int activatedActuators;
    public float OpenSpeed = 1f;
    List<bool> ActuatorsActive;
    public GameObject crouchTriggerObject;

    Vector3 iniPos;
    Animator animator;
    GameObject crouchTrigger;
    bool specialUghOpen;
    // Use this for initialization
    void Start () {
        // The Animator is optional for the Open bool; without it UpdateRepresentation changes
        // nothing. SpecialUghOpening needs one, since that branch uses animator without a check.
        if (GetComponent<Animator>() != null)
        {
            animator = GetComponent<Animator>();
        }
        iniPos = transform.position;
        // One false entry per actuator linked at this point.
        ActuatorsActive = new List<bool>(Actuators.Count);
        for (int i = 0; i < Actuators.Count; i++)
        {
            ActuatorsActive.Add(false);
        }
        UpdateRepresentation();
    }
	
	
    public void UpdateRepresentation()
    {
        if (Activated)
        {
            // Writes the parameter only when it differs from the wanted value.
            if(animator != null && !animator.GetBool("Open"))
            {
                animator.SetBool("Open", true);
            }
        }
        else
        {
            if(animator != null && animator.GetBool("Open") )
            {
                animator.SetBool("Open", false);
            }
        }

    }
    public override void UpdateState()
    {
        base.UpdateState();
        UpdateRepresentation();
        UpdateActuatorsActive();
        if (this.SpecialUghOpening)
        {
            // Flips rather than follows Activated, so two state updates in a row set
            // SpecialUghDoor back to false.
            if (!specialUghOpen)
            {
                animator.SetBool("SpecialUghDoor", true);
                specialUghOpen = true;
            }
            else
            {
                animator.SetBool("SpecialUghDoor", false);
                specialUghOpen = false;
            }
        }
    }

    private void UpdateActuatorsActive()
    {
        // Recounted from scratch each time; two of three actuators active gives 2.
        activatedActuators = 0;
        for(int i = 0; i < Actuators.Count; i++)
        {
            if (Actuators[i].Activated)
            {
                activatedActuators++;
            }
        }
    }

    private void MovePartially(int step)
    {
        Vector3 size = transform.GetChild(0).transform.GetComponent<Collider>().bounds.size;
        // Offset is the first child's collider size split by the actuator count and scaled by
        // step, with x and z zeroed; a height of 4 with 2 actuators and step 1 gives 2 units up.
        Vector3 vecPerStep = (size / Actuators.Count) * step;
        float f = 0;
        vecPerStep.x = 0;
        vecPerStep.z = 0;
        while (f <= 1)
        {
            this.transform.position = Vector3.Lerp(iniPos, iniPos + vecPerStep, f);
            f += Time.deltaTime;
        }
    }

    private void SetCrouchTrigger(bool spawn)
    {
        if (spawn)
        {
            // The spawned trigger takes this object's rotation, an x scale of four times this
            // object's x scale with y 1 and z 2, and is parented to the first child so it moves
            // with it.
            crouchTrigger = Instantiate(crouchTriggerObject, transform.position, Quaternion.identity) as GameObject;
            crouchTrigger.transform.rotation = this.transform.rotation;
            crouchTrigger.transform.localScale = new Vector3(transform.localScale.x * 2 * 2, 1, 2);
            crouchTrigger.transform.parent = transform.GetChild(0).transform;
        }
        else
        {
            if (crouchTrigger != null)
                Destroy(crouchTrigger);
        }
    }
}
