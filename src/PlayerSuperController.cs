/*
 * Gathers a character's movement, action, input and follow controllers behind one reference and
 * registers the character with PlayerManager on Awake and again each time a level loads.
 */
using UnityEngine;

public class PlayerSuperController : MonoBehaviour
{
	public PlayerMovementController MovementController;
	public PlayerActionController ActionController;
	public PlayerInputController InputController;
	public PlayerFollowController FollowController;

	public int PlayerID;
	public CameraAttractor CurrentCameraAttractor;

	public Vector3 OverwriteCameraOffset;

	void Awake()
	{
		PlayerManager.instance.RegisterPlayer(this);
	}

	private void OnLevelWasLoaded(int level)
	{
		PlayerManager.instance.RegisterPlayer(this);
	}

	void Start()
	{
		// Start replaces any inspector assignments with this object's own components.
		MovementController = GetComponent<PlayerMovementController>();
		ActionController = GetComponent<PlayerActionController>();
		InputController = GetComponent<PlayerInputController>();
		FollowController = GetComponent<PlayerFollowController>();
	}

    void Update()
	{
	}
}
