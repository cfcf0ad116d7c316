/*
 * Shows one of two objects by a single flag: while it is false OpenRepresenation is shown, while
 * true ClosedRepresentation is shown. The Activated setter and Deactivate both set the flag and
 * refresh the visuals, and Start applies the inspector state once.
 */
using UnityEngine;

public class AlienBarrier : MonoBehaviour
{
    #region Properties
    private bool activated;

    public PlayerSuperController Character;
    public GameObject OpenRepresenation;
    public GameObject ClosedRepresentation;

    public int EnergyNeeded;

    public bool Activated
    {
        get { return activated; }
        set
        {
            activated = value;
            UpdateRepresentation();
        }
    }



    #endregion
 

    #region Start Update
    // Use this for initialization
    private void Start()
    {
        UpdateRepresentation();
    }
    #endregion

    public void Deactivate() {
        activated = true;
        UpdateRepresentation();
    }
    #region Public Methodes
    public void UpdateRepresentation()
    {
        if (!activated)
        {
            OpenRepresenation.SetActive(true);
            ClosedRepresentation.SetActive(false);
        }
        else
        {
            OpenRepresenation.SetActive(false);
            ClosedRepresentation.SetActive(true);
        }
    }

    #endregion
}
