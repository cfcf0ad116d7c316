using UnityEngine;

public class InfoScreenController : MonoBehaviour {
    //Trigger Animation when Player is within Trigger
    void OnTriggerEnter(Collider C)
    {
        Animator a = GetComponent<Animator>();
        a.SetBool("IsVisible", true);
    }

    //Trigger Animation when Player has left the Trigger area

    void OnTriggerExit(Collider C)
    {
        Animator a = GetComponent<Animator>();
        a.SetBool("IsVisible", false);
    }
}
