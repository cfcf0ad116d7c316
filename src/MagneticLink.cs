/*
 * Each frame switches the MagnetVisualizer on this object on or off by the distance between its
 * nodes: it shows once that distance reaches PlayerManager's MaximumPlayerDistance plus
 * IndicationThreshold, so a maximum of 10 with threshold -2 shows it from 8 units.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class MagneticLink : MonoBehaviour
{
    float currentDistance;
    public float IndicationThreshold;

    LineRenderer LR;
    Vector3[] magnetPositions;
    float lerp = 0;


    MagnetVisualizer MV;
    // Use this for initialization
    void Start()
    {
        MV = GetComponent<MagnetVisualizer>();
    }

    // Update is called once per frame
    void Update()
    {
        currentDistance = Vector3.Distance(MV.NodeA.transform.position, MV.NodeB.transform.position);
        if (currentDistance >= PlayerManager.instance.MaximumPlayerDistance + IndicationThreshold)
            MV.IsActive = true;
        else
            MV.IsActive = false;

    }
}
