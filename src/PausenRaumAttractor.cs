/*
 * Each frame, turns every weapon within LookAtDistance to face this object. Weapons inside
 * WiggleDistance are also pulled toward it by a spring-like force.
 */
using UnityEngine;

public class PausenRaumAttractor : MonoBehaviour
{

    public GameObject[] Weapons;
    public float LookAtSpeed;
    public float LookAtDistance;
    public float WiggleDistance;
    public float ForceStrength = 2f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        foreach (GameObject g in Weapons)
        {
            if(Vector3.Distance(transform.position, g.transform.position) < LookAtDistance)
            { 
                g.transform.LookAt(transform.position);
                if (Vector3.Distance(transform.position, g.transform.position) < WiggleDistance)
                {
                    // The force points toward this object and grows with distance.
                    Vector3 force = (g.transform.position - transform.position) * (-1);
                    // Multiplying by mass cancels it out, so every weapon accelerates at offset
                    // times ForceStrength. Weapons inside WiggleDistance need a Rigidbody.
                    g.GetComponent<Rigidbody>().AddForce(force * g.GetComponent<Rigidbody>().mass * ForceStrength);
                }
            }
        }
    }
}
