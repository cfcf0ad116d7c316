/*
 * Push only sets a private flag; Update copies it into Activated when they differ, so linked
 * mechanisms are notified once, on the next frame.
 */
using UnityEngine;

public class Button : Actuator
{
    public string InteractionButton;
    bool _activated;
    public float InteractionDistance = 1.5f;


    private void Update() {
        if (Activated != _activated)
            Activated = _activated;
    }
    #region Public Methodes
    public void Push() {

        _activated = true;
    }

    #endregion

}
