/*
 * Makes a light pulse with a sine wave. Each light gets a random phase, so lights pulse out of
 * step.
 */
using UnityEngine;


public class PulseLight: MonoBehaviour {
    
    public float
        MinIntensity,
        PulseSpeed;
    
        Light
        L;

    float
        iniIntensity,
        randomShiftValue;

    void Start()
    {
        L = GetComponent<Light>();
        randomShiftValue = Random.Range(0f, 1f);
        iniIntensity = L.intensity-MinIntensity;
    }
    
    void Update () {
        // The peak equals the starting intensity, and the light passes MinIntensity whenever the
        // sine crosses zero.
        L.intensity = MinIntensity + Mathf.Sin(Time.timeSinceLevelLoad * PulseSpeed + randomShiftValue) * iniIntensity;
    }
}
