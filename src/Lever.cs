/*
 * Actuator whose Toggle flips Activated, notifying every linked mechanism each call.
 */
using UnityEngine;

public class Lever : Actuator
{
    public void Toggle()
    {
        Activated = !Activated;
    }
}
