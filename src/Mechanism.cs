/*
 * Base for objects driven by actuators: UpdateState sets Activated true only when every listed
 * actuator is activated, and subclasses call it before updating their visuals. An empty Actuators
 * list counts as activated.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Mechanism : MonoBehaviour
{
    private bool activated;
    [ReadOnly]
    public List<Actuator> Actuators;


    public bool Activated
    {
        get { return activated; }
    }

    void Awake()
    {
        if (Actuators == null)
            Actuators = new List<Actuator>();
    }

    #region Logic
    public virtual void UpdateState()
    {
        bool isActive = true;
        foreach (var actuator in Actuators)
        {
            
            if (actuator.Activated == false)
            {
                isActive = false;
                break;
            }
           
        }

      

      

        activated = isActive;
    }
    #endregion
}
