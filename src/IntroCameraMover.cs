/*
 * Moves the intro camera forward each frame until StopIt's delay ends. Meanwhile it can bob its
 * height to imitate steps. Once stopped, it raises the look-at target of the wall named
 * Wall_StopperID one time and then keeps zooming the field of view toward 35.
 */
using UnityEngine;

public class IntroCameraMover : MonoBehaviour
{
    public float
        Speed;

    public bool
        SimulateFootsteps;

    public float
        StepIntensity = 1f,
        FadeSpeed;

    public bool
        Moving = true;

    public int
        StopperID;


    Color
        currentCol,
        newCol,
        txtCurrent,
        txtnew;

    public IntroWallGenerator
        IWG;

    private bool
        lookAtAdjusted;

    //Move wall's LookAtTarget along with the stopping wall
    void MoveStopperWallLookAtOffset()
    {
        //Apply an offset to LookAtTarget Child of the Wall that is stopper
        GameObject StopperWall = GameObject.Find("Wall_" + StopperID).transform.GetChild(0).gameObject;
        // Raises the first child of that wall by 4 units. The wall must exist, so StopperID must
        // match a name created by IntroWallGenerator (Wall_1 upward).
        StopperWall.transform.position = StopperWall.transform.position + new Vector3(0, 4, 0);
    }

    public void StopIt(float dur)
    {
        // Starts the coroutine by name, so the string must match StopItRoutine exactly.
        StartCoroutine("StopItRoutine", dur);
    }

    System.Collections.IEnumerator StopItRoutine(float dur)
    {
        yield return new WaitForSeconds(dur);
        Moving = false;
    }

    void Update()
    {
        //Transform Position Forward when moving
        if (Moving)
        {
            transform.Translate(transform.forward * Speed * Time.deltaTime, Space.World);

            if (SimulateFootsteps)
            {
                SimulateTheFootsteps();
            }
        }
        else
        {
            // The lookAtAdjusted guard ensures the wall target is moved only once, not every
            // stopped frame.
            if (!lookAtAdjusted)
            {
                lookAtAdjusted = true;
                MoveStopperWallLookAtOffset();
            }
            ZoomInCamera();
        }
    }

    void SimulateTheFootsteps()
    {
        Vector3 pos = transform.position;
        // Averages the current height with a sine target, so the height moves halfway toward it
        // each frame. For example, y 0 with sine 1 and StepIntensity 1 gives 0.5.
        pos.y = (pos.y + Mathf.Sin(Time.timeSinceLevelLoad / StepIntensity) * StepIntensity) / 2;

        transform.position = pos;
    }

    void ZoomInCamera()
    {
        // Lerping by deltaTime closes about deltaTime of the remaining gap per frame, giving a
        // gradual approach to 35.
        Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 35f, Time.deltaTime);
    }
}
