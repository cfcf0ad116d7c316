/*
 * Actuator that activates once enough distinct Player-tagged objects stand in its trigger volume.
 * Enter and exit events keep a list and a count in step, then UpdateState compares the count with
 * TotalNumberOfCharacters. On activation it takes the main camera from CameraController; Update
 * then aims the camera at the active player and, if LerpToFeedBackCamera is set, slides it toward
 * FeedbackCamera. Falling below the threshold hands the camera back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class EndTrigger : Actuator
{
    #region Properties

    private Vector3 originalPos;
    public List<GameObject> PlayersInTriggerArea;
    public int numberOfCharacters;
    public int TotalNumberOfCharacters = 2;

    public bool LerpToFeedBackCamera;
    public float LerpSpeed = 1;
    float f;
    #endregion

    #region Public Methodes

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag.Equals("Player"))
        {
            if (PlayersInTriggerArea == null)
                PlayersInTriggerArea = new List<GameObject>();
            // Stops a second collider of the same player object from being counted twice.
            if (!PlayersInTriggerArea.Contains(coll.gameObject))
            {
                numberOfCharacters++;
                PlayersInTriggerArea.Add(coll.gameObject);
            }
        }
        this.UpdateState();
    }

    private void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.tag.Equals("Player") && PlayersInTriggerArea != null && PlayersInTriggerArea.Contains(coll.gameObject))
        {
            numberOfCharacters--;
            PlayersInTriggerArea.Remove(coll.gameObject);
        }
        this.UpdateState();
    }

    /// <summary>
    /// Left empty so the base swap of representations and the feedback camera shot don't run when
    /// Activated changes.
    /// </summary>
    public override void UpdateRepresentation()
    {
        
    }

    public void UpdateState()
    {
        if (numberOfCharacters >= TotalNumberOfCharacters)
        {
            // Camera setup runs only on the transition, so originalPos and f aren't reset when yet
            // another player enters.
            if (!Activated)
            {
                Activated = true;
                Camera.main.GetComponent<CameraController>().enabled = false;
                originalPos = Camera.main.transform.position;
                f = 0;
            }
        }
        else
        {
            // Runs on every event below the threshold, re-enabling CameraController even if it was
            // already enabled.
            Activated = false;
            Camera.main.GetComponent<CameraController>().enabled = true;
        }
    }

    public void DoEndAnimation()
    {

    }

    private void Update()
    {
        if(Activated)
        {
            Camera.main.transform.LookAt(PlayerManager.instance.GetActivePlayer().transform.position);
        }
        if (LerpToFeedBackCamera && Activated)
        {
            Camera.main.transform.position = Vector3.Lerp(originalPos, FeedbackCamera.transform.position, f);
            // f grows by LerpSpeed per second with no clamp, but Vector3.Lerp clamps it to 1, so
            // the camera settles on the feedback position; with LerpSpeed 1 it arrives after about
            // one second.
            f += Time.deltaTime * LerpSpeed;
        }
        
    }

    System.Collections.IEnumerator LerpToCamera(float speed)
    {
        Vector3 originalPos = Camera.main.transform.position;
        float f = 0;
        while (f <= 1)
        {
            Camera.main.transform.position = Vector3.Lerp(originalPos, FeedbackCamera.transform.position, f);
            yield return null;
            f += Time.deltaTime * speed;
        }
    }
    #endregion
}
