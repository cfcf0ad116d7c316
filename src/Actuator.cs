/*
 * Base for switch-like scene objects that drive mechanisms. Setting Activated stores the flag,
 * refreshes the visual, then asks each linked Mechanism to recompute its own state. At Start the
 * actuator shows its initial look and adds itself to each listed mechanism's Actuators, so a link
 * set on either side ends up two-way. When a FeedbackCamera is assigned, state changes briefly
 * move the main camera to that camera's pose and restore it afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class Actuator : MonoBehaviour
{
    #region Properties
    private bool activated;

    public PlayerSuperController Character;
    public GameObject ActiveRepresentation;
    public GameObject NotActiveRepresentation;



    /// <summary>
    /// Every assignment, even of an unchanged value, refreshes the visual and re-evaluates each
    /// mechanism, which can replay a feedback camera shot.
    /// </summary>
    public bool Activated
    {
        get { return activated; }
        set
        {
            activated = value;
            UpdateRepresentation();
            foreach (var M in Mechanisms)
            {
                M.UpdateState();
            }
        }
    }

    public List<Mechanism> Mechanisms;

    public Camera FeedbackCamera;
    public float FeedbackDuration;
    #endregion


    #region Start Update
    private void Awake()
    {
        if (Mechanisms == null)
            Mechanisms = new List<Mechanism>();
    }
    /// <summary>
    /// True only until Start finishes, so the initial inactive look doesn't trigger a feedback
    /// shot; an initially active actuator still gets one.
    /// </summary>
    private bool iniUpdateRepresentation = true;
    // Use this for initialization
    private void Start()
    {
        UpdateRepresentation();
        this.iniUpdateRepresentation = false;
        // The Contains check keeps the mechanism's list free of duplicates when it already names
        // this actuator.
        foreach(var mechanism in this.Mechanisms) {
            if(!mechanism.Actuators.Contains(this))
                mechanism.Actuators.Add(this);
        }
    }

    #endregion
    #region Public Methodes
    public virtual void UpdateRepresentation()
    {
        if (Activated)
        {
            // When both fields hold the same object, the swap is skipped so that shared object
            // stays visible.
            if (ActiveRepresentation != NotActiveRepresentation)
            {
                ActiveRepresentation.SetActive(true);
                NotActiveRepresentation.SetActive(false);
            }
            if (FeedbackCamera != null)
            {
                ShowFeedbackCamera(FeedbackDuration);
            }
        }
        else
        {
            ActiveRepresentation.SetActive(false);
            NotActiveRepresentation.SetActive(true);
            if (!this.iniUpdateRepresentation && FeedbackCamera != null)
            {
                ShowFeedbackCamera(FeedbackDuration);
            }
        }
    }

    public virtual void ShowFeedbackCamera(float duration)
    {
        StartCoroutine("ShowFeedbackCameraRoutine", duration);
    }

    #endregion
    /// <summary>
    /// Saves the main camera pose, jumps to the feedback camera's pose for duration seconds, then
    /// restores it. CameraController is disabled meanwhile and re-enabled at the end. Nothing
    /// happens if the feedback camera's object is inactive.
    /// </summary>
    System.Collections.IEnumerator ShowFeedbackCameraRoutine(float duration)
    {
        
        Vector3 originalPos = Camera.main.transform.position;
        Quaternion originalRot = Camera.main.transform.rotation;
        if (FeedbackCamera.gameObject.activeSelf)
        {
            Camera.main.GetComponent<CameraController>().enabled = false;
            Camera.main.transform.position = FeedbackCamera.transform.position;
            Camera.main.transform.rotation = FeedbackCamera.transform.rotation;
            yield return new WaitForSeconds(duration);
            Camera.main.transform.position = originalPos;
            Camera.main.transform.rotation = originalRot;
            Camera.main.GetComponent<CameraController>().enabled = true;
        }
    }
}
