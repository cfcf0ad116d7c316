/*
 * Number keys 1 to 5 snap MainCamera to the pose of the matching entry in cameras and disable its
 * CameraController; key 0 re-enables the controller.
 */
using UnityEngine;

public class CameraSwitcher : MonoBehaviour {


    public Camera MainCamera;
    public System.Collections.Generic.List<Camera> cameras;

    int currentCameraIndex = 0;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Keys 1 to 5 read cameras[0] through cameras[4]; pressing a key whose index is past the
        // list's count throws, so all five keys need five entries.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            ActivateCamera(cameras[0]);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            ActivateCamera(cameras[1]);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            ActivateCamera(cameras[2]);
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            ActivateCamera(cameras[3]);
        }
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            ActivateCamera(cameras[4]);
        }
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            ActivateInGameCamera();
        }
    }

    void ActivateCamera(Camera cam)
    {
        MainCamera.GetComponent<CameraController>().enabled = false;
        MainCamera.transform.position = cam.transform.position;
        MainCamera.transform.rotation = cam.transform.rotation;
    }
    /// <summary>
    /// Only re-enables the controller; the pose set by the last override isn't restored here.
    /// </summary>
    void ActivateInGameCamera()
    {
        MainCamera.GetComponent<CameraController>().enabled = true;
    }
}
