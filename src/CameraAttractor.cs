/*
 * A trigger volume that, while a player with a PlayerSuperController is inside, takes the main
 * camera from CameraController. It eases the camera toward child 0 and turns it toward child 1,
 * with each part switched on by its flag. On entry it registers itself as the player's
 * CurrentCameraAttractor and can block input for InputBlockTime seconds, counted down in Update.
 * On exit it clears that reference and re-enables CameraController. Child 2 is a mesh sized to the
 * box collider that shows the trigger area.
 */
using UnityEngine;
public class CameraAttractor : MonoBehaviour
{

	public bool AttractCameraPosition;

	public bool AttractLookAt;

	public float NewMoveSpeed;

	public bool VisualizeTriggerArea;

	public float InputBlockTime;

	/// <summary>
	/// Set on entry when InputBlockTime is positive; while it is set, BlockTimer adds up frame
	/// time.
	/// </summary>
	private bool IsBlocking;

	private float BlockTimer;

	private GameObject OriginalMoveTarget;

	private GameObject OriginalLookAtTarget;

	private Vector3 OriginalPositionOffset;

	private Vector3 OriginalLookAtOffset;

	private float OriginalMoveSpeed;

	private MeshRenderer VisualizerMR;


	private void Start()
	{
		// Relies on the child order: 0 is the move target, 1 the look-at target and 2 the area
		// visualizer, whose local scale is set to the collider size.
		VisualizerMR = transform.GetChild(2).GetComponent<MeshRenderer>();
		transform.GetChild(2).transform.localScale = GetComponent<BoxCollider>().size;
	}

	private void Update()
	{
		if(IsBlocking)
		{
			BlockTimer += Time.deltaTime;
			// With InputBlockTime 0.5 at 60 fps, the timer passes 0.5 on about the 31st frame;
			// input is then given back and the timer restarts from 0.
			if(BlockTimer > InputBlockTime)
			{
				IsBlocking = false;
				BlockTimer = 0;
				PlayerManager.instance.ActivePlayerControl.InputController.IsControllable = true;
			}
		}
		// Checked each frame, so toggling VisualizeTriggerArea at runtime shows or hides the area.
		if(VisualizeTriggerArea && !VisualizerMR.enabled) VisualizerMR.enabled = true;
		if(!VisualizeTriggerArea && VisualizerMR.enabled)VisualizerMR.enabled = false;
	}

	private void ResetCamera()
	{
		Camera.main.GetComponent<CameraController>().enabled = true;
	}

	private void SetNewPos()
	{
		SetNewPos(false);
	}

	private void SetNewPos(bool stay)
	{
		// Takes the camera from the CameraController and eases it toward the move target
		Camera.main.GetComponent<CameraController>().enabled = false;
		// Each call covers the fraction NewMoveSpeed*deltaTime of the remaining gap; for example,
		// speed 2 at 60 fps moves about 3.3% per call. Lerp clamps the factor, so a factor of 1 or
		// more snaps straight to the target.
		Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, GetMoveTarget().transform.position, NewMoveSpeed * Time.deltaTime);
	}

	private void SetNewLookAt()
	{
		SetNewLookAt(false);
	}

	private void SetNewLookAt(bool stay)
	{
		Camera.main.GetComponent<CameraController>().enabled = false;
		// Passes the same frame-scaled factor that the position easing uses.
		Camera.main.transform.rotation = Utils.Helpers.QuaternionHelper.LookAtLerp(Camera.main.transform.rotation, Camera.main.transform.position, GetLookAtTarget().transform.position, NewMoveSpeed * Time.deltaTime);
	}

	void OnTriggerEnter(Collider Col)
	{
		// The player must be controllable; entering while input is blocked is ignored.
		if (Col.GetComponent<PlayerSuperController>() != null && Col.GetComponent<PlayerSuperController>().InputController.IsControllable)
		{
			Col.GetComponent<PlayerSuperController>().CurrentCameraAttractor = this;

			if(InputBlockTime > 0)
			{
				IsBlocking = true;
				PlayerManager.instance.ActivePlayerControl.InputController.IsControllable = false;
			}

			if(AttractCameraPosition)
			{
				SetNewPos();
			}
			if(AttractLookAt)
			{
				SetNewLookAt();
			}
		}
	}


	/// <summary>
	/// Runs on each physics step the player stays inside, and each call moves the camera only a
	/// fraction, so the repeated calls carry it to the targets over time.
	/// </summary>
	void OnTriggerStay(Collider Col)
	{
		if (Col.GetComponent<PlayerSuperController>() != null && Col.GetComponent<PlayerSuperController>().InputController.IsControllable)
		{
			Col.GetComponent<PlayerSuperController>().CurrentCameraAttractor = this;

			if(InputBlockTime > 0)
			{
				IsBlocking = true;
				PlayerManager.instance.ActivePlayerControl.InputController.IsControllable = true;
			}

			if(AttractCameraPosition)
			{
				SetNewPos(true);
			}
			if(AttractLookAt)
			{
				SetNewLookAt(true);
			}
		}
	}

	public GameObject GetMoveTarget()
	{
		return gameObject.transform.GetChild(0).gameObject;
	}

	public GameObject GetLookAtTarget()
	{
		return gameObject.transform.GetChild(1).gameObject;
	}

	/// <summary>
	/// Both branches clear the attractor and give the camera back, so exit acts the same whether or
	/// not the player is controllable.
	/// </summary>
	void OnTriggerExit(Collider Col)
	{
		if (Col.GetComponent<PlayerSuperController>() != null && Col.GetComponent<PlayerSuperController>().InputController.IsControllable)
		{
			Col.GetComponent<PlayerSuperController>().CurrentCameraAttractor = null;
			ResetCamera();
		}
		else if(Col.GetComponent<PlayerSuperController>() != null && !Col.GetComponent<PlayerSuperController>().InputController.IsControllable)
		{
			Col.GetComponent<PlayerSuperController>().CurrentCameraAttractor = null;
			ResetCamera();
		}
	}
}
