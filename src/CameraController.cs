/*
 * Orbits the main camera around the active player using spherical values: Radius, and Polar and
 * Elevation in degrees. Update reads the secondary stick into input and can start a reset toward
 * the player's facing. LateUpdate applies the input and then runs either the reset or
 * UpdateCamera. Both paths shorten the radius against colliders through UpdateRadius, keep Polar
 * in range, clamp Elevation and place the camera looking at the player plus Offset. A player
 * switch is detected when ActivePlayer differs from oldPlayer, and the camera then slides to the
 * new player before normal following resumes.
 */
using UnityEngine;
using System.Collections.Generic;

using Utils.Helpers;
using Utils.Settings;

public class CameraController : MonoBehaviour {

    [Header("Player")]
    public Transform ActivePlayer;
    [SerializeField] [ReadOnly]
    private Transform oldPlayer;
    /// <summary>
    /// Goes from 0 toward 1 during a slide and is used as the lerp factor; smoothVelocity is the
    /// state that SmoothDamp needs between frames.
    /// </summary>
    private float currentSmoothPosition = 0.0f;
    private float smoothVelocity = 0.0f;

    [Header("Positioning")]
    public Vector3 Offset;

    [Space(10)]
    [ReadOnly] public float Radius;
    [ReadOnly] [Space(10)]
    public float Polar;
    [Space(10)] [ReadOnly]
    public float Elevation;

    private Vector3 resetTarget;
    private bool isReseting;
    private float ResetTime;

    [Header("Collision")]
    public List<string> IgnoreTags;

    [Header("Smoothing")]
	public float SmoothingTime = 0.3f;
	public float RadiusSpeed = 4.0f;
    public float MinRadius = 4.5f;
    public float MaxRadius = 10.0f;
    /// <summary>
    /// Each collision ray is made this much longer than MaxRadius, and every hit distance is
    /// shortened by this amount.
    /// </summary>
    public float RadiusCheckOvershoot = 1.0f;
    /// <summary>
    /// When the nearest hit leaves less radius than this, Polar turns at RadiusPolarSpeed degrees
    /// per second.
    /// </summary>
    public float RadiusPolarThreshold = 1.0f;
    public float RadiusPolarSpeed = 120.0f;
	public float PolarSpeed = 2.0f;
	public float MinElevation = 5.0f;
	public float MaxElevation = 70.0f;
	public float ElevationSpeed = 1.0f;

    [Header("Camera reset")]
    public float ResetSpeed = 1.0f;

    Vector3 input = Vector3.zero;

	// Use this for initialization
	void Start () {
        VectorHelper.CartesianToSpherical(transform.position, out Radius, out Polar, out Elevation);
		Polar *= Mathf.Rad2Deg;
		Elevation *= Mathf.Rad2Deg;
        ActivePlayer = PlayerManager.instance.GetActivePlayer().transform;
	}

    void Update()
    {
        // During a player switch, input is cleared and not read, and the active player is not
        // refetched until the slide in UpdateCamera ends.
        if (ActivePlayer != oldPlayer && ActivePlayer != null)
        {
            input = Vector3.zero;
            return;
        }

        ActivePlayer = PlayerManager.instance.GetActivePlayer().transform;
        // The horizontal axis is negated, so pushing right lowers Polar.
        input.x = 0;
        input.x -= InputManager.instance.Controls.SecondaryAxisHorizontal;

        input.y = 0;
        input.y += InputManager.instance.Controls.SecondaryAxisVertical;

        // Targets the player's forward direction; a press while a reset is already running does
        // not restart it.
        if (InputManager.instance.Controls.CameraReset && !isReseting)
        {
            isReseting = true;
            resetTarget = ActivePlayer.forward;
        }
    }

    void LateUpdate()
    {
        // With full deflection and PolarSpeed 2, Polar changes by 2 degrees per second.
        Polar += input.x * PolarSpeed * Time.deltaTime;
        Elevation += input.y * ElevationSpeed * Time.deltaTime;

        if (isReseting)
        {
            ResetCamera();
            return;
        }

        UpdateCamera();
    }

    void UpdateCamera()
    {
        UpdateRadius();

        // Wraps Polar into 0..360; for example, -30 becomes 330 and 725 becomes 5.
        while (Polar < 0)
        {
            Polar += 360;
        }

        while(Polar > 360)
        {
            Polar -= 360;
        }

		Elevation = Mathf.Clamp(Elevation, MinElevation, MaxElevation);

        //when the active player changes the camera will slide to the new position. here the slide is calculated
        if (ActivePlayer != oldPlayer)
        {
            // SmoothDamp brings the factor near 1 in about SmoothingTime seconds, and since the
            // lerp also runs from the current position each frame, the camera closes in even
            // faster.
            currentSmoothPosition = Mathf.SmoothDamp(currentSmoothPosition, 1, ref smoothVelocity, SmoothingTime);

            transform.position = Vector3.Lerp(transform.position, ActivePlayer.position + VectorHelper.SphericalToCartesian(Radius, Polar * Mathf.Deg2Rad, Elevation*Mathf.Deg2Rad), currentSmoothPosition);
            transform.rotation = QuaternionHelper.LookAtLerp(transform.rotation, transform.position, ActivePlayer.transform.position + Offset, currentSmoothPosition);

            // Ends the slide at 0.98, records the new player and zeroes the factor for the next
            // switch.
            if(currentSmoothPosition>=0.98)
            {
                oldPlayer = ActivePlayer;
                currentSmoothPosition = 0;
            }


        }
        else //set the camera position to the current Player - this is then checked for collision so that the camera will not get stuck
        {        
            // Rebuilt from the spherical values each frame, after UpdateRadius has adjusted
            // Radius.
            transform.position = ActivePlayer.position + VectorHelper.SphericalToCartesian(Radius, Polar * Mathf.Deg2Rad, Elevation * Mathf.Deg2Rad);

            transform.LookAt(ActivePlayer.position + Offset);
        }
        
    }

    void ResetCamera()
    {
        // Holding the button keeps retargeting to the player's current facing.
        if (InputManager.instance.Controls.CameraReset)
        {
            resetTarget = ActivePlayer.forward;
        }
            
        ResetTime += Time.deltaTime;

        float radius, polar, elevation;
        // Only the polar angle of the target is used; its radius and elevation are dropped.
        VectorHelper.CartesianToSpherical(resetTarget, out radius, out polar, out elevation);

        float newPolar = polar * Mathf.Rad2Deg;
        // The factor grows with time, so with ResetSpeed 1 Polar reaches the target after one
        // second. LerpAngle takes the short way round, which can leave 0..360, so the loops below
        // keep Polar within -360..720.
        Polar = Mathf.LerpAngle(Polar, newPolar, ResetTime * ResetSpeed);

        while(Polar < -360)
        {
            Polar += 360;
        }

        while(Polar > 360 * 2)
        {
            Polar -= 360;
        }

        Elevation = Mathf.Clamp(Elevation, MinElevation, MaxElevation);

        UpdateRadius();

        transform.position = ActivePlayer.position + VectorHelper.SphericalToCartesian(Radius, Polar * Mathf.Deg2Rad, Elevation * Mathf.Deg2Rad);
        transform.LookAt(ActivePlayer.position + Offset);

        // The reset ends only once the factor has reached 1 and the button is released.
        if(ResetTime * ResetSpeed >= 1 && !InputManager.instance.Controls.CameraReset)
        {
            isReseting = false;
            ResetTime = 0;
        }
    }

    void UpdateRadius()
    {
        // Pushes the camera out along the player-to-camera direction before the ray is cast, so
        // the ray reaches past the current radius.
        Vector3 tempPos = transform.position + (transform.position - ActivePlayer.position).normalized * RadiusCheckOvershoot;
        transform.position = tempPos;
        RaycastHit[] cast = Physics.RaycastAll(ActivePlayer.position, (transform.position - ActivePlayer.position).normalized, (MaxRadius + RadiusCheckOvershoot));
        float collisionRadius = MaxRadius;
        Vector3 collisionNormal = Vector3.zero;

        foreach(RaycastHit hit in cast)
        {
            if(hit.collider != null && !IgnoreTags.Contains(hit.collider.gameObject.tag))
            {
                // For example, a hit at 6 with overshoot 1 gives a collision radius of 5; the
                // nearest such hit wins.
                if(collisionRadius > hit.distance - RadiusCheckOvershoot)
                {
                    collisionRadius = hit.distance - RadiusCheckOvershoot;
                    collisionNormal = hit.normal;
                }
            }
        }

        // The sign of the cross product's y between the camera's forward and the hit normal picks
        // the turning direction. With no hit, the radius stays MaxRadius.
        if(collisionRadius < RadiusPolarThreshold)
        {
            if (Vector3.Cross(transform.forward, collisionNormal).y > 0)
            {
                Polar += RadiusPolarSpeed * Time.deltaTime;
            }
            else
            {
                Polar -= RadiusPolarSpeed * Time.deltaTime;
            }
        }

        // Growing is eased, while shrinking happens at once, before the clamp below.
        if(collisionRadius > Radius)
        {
            Radius = Mathf.Lerp(Radius, collisionRadius, RadiusSpeed * Time.deltaTime);
        }
        else
        {
            Radius = collisionRadius;
        }

        Radius = Mathf.Clamp(Radius, MinRadius, MaxRadius);
    }

    void OnLevelWasLoaded(int index)
    {
        // After a scene load, the camera follows the object named "Bobo" if it exists.
        GameObject go = GameObject.Find("Bobo");

		if (go != null)
		{
			ActivePlayer = go.transform;
		}
    }
}
