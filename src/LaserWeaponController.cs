/*
 * Weapon variant that moves separate stick objects instead of aiming a bone. Locking on records
 * each stick's position and slides it toward this object's x and z while its x scale grows.
 * Unlocking slides each stick back to the recorded position and flattens it. Activate and
 * Deactivate reach these slides through the overridden SetLockOn.
 */
using UnityEngine;
using System.Collections;

public class LaserWeaponController : PausenraumWeaponController
{
    //Class to spawn Lasers from sticks.
	//Each stick is a seperate object

    public GameObject[] LaserStaebe;

    public Vector3[] IniPositions;

    public override void Start()
    {
        base.Start();


        //Init Alle Werte
        IniPositions = new Vector3[LaserStaebe.Length];
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
    }

    /// <summary>
    /// Left empty, so the base LockOnTarget stays null and the base LateUpdate never aims EndBone.
    /// </summary>
    public override void SetLockOnTarget(Transform Target)
    {
    }

    public override void SetLockOn(bool v = true)//Steuert Output
    {

        lockOn = v;
        if (lockOn)
        {
            // Stops every running SlideIn and SlideOut by name before new slides start, so
            // opposite slides never fight over a stick.
            StopCoroutine("SlideIn");
            StopCoroutine("SlideOut");
            for (int i = 0; i < LaserStaebe.Length; i++)
            {
                // The position at lock time is where SlideOut later returns the stick.
                IniPositions[i] = LaserStaebe[i].transform.position;
                StartCoroutine("SlideIn", LaserStaebe[i].transform);
            }

        }
        else
        {

            StopCoroutine("SlideIn");
            StopCoroutine("SlideOut");
            for (int i = 0; i < LaserStaebe.Length; i++)
            {
                StartCoroutine("SlideOut", LaserStaebe[i].transform);
            }
        }
    }
    System.Collections.IEnumerator SlideIn(Transform laserStick)
    {
        // Target is this object's x and z with the stick's own height.
        Vector3 endPos = transform.position + Vector3.zero;
        endPos.y = laserStick.transform.position.y;

        // Runs for about one second of frame time. Lerping from the current position each frame
        // makes the stick approach the target faster than linearly.
        for (float i = 0;
            i < 1.0f;
            i += Time.deltaTime)
        {

            laserStick.localScale = Vector3.one;
            Vector3 vStart = Vector3.zero;
            vStart.y =1;
            vStart.z =1;
            // x scale grows from 0 to 1 while y and z stay 1.
            laserStick.localScale = Vector3.Lerp(vStart, Vector3.one, i);
            laserStick.position = Vector3.Lerp(laserStick.position, endPos, i);
            yield return null;
        }
    }
    System.Collections.IEnumerator SlideOut(Transform laserStick)
    {
        // Finds the stick's slot so its saved position can be looked up.
        int LaserIndex = System.Array.IndexOf(LaserStaebe, laserStick.gameObject);
        Vector3 endPos = IniPositions[LaserIndex];

        // Lasts about half a second; i*2 takes the lerp factor from 0 to 1.
        for (float i = 0; i < 0.5f; i += Time.deltaTime)
        {
            Vector3 vEnde = Vector3.zero;
            vEnde.y = 1;
            vEnde.z = 1;
            laserStick.localScale = Vector3.Lerp(laserStick.localScale, vEnde, i * 2f);
            laserStick.position = Vector3.Lerp(laserStick.position, endPos, i * 2f);
            yield return null;
        }
    }


}
