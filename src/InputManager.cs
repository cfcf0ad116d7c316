using System;
using System.Collections;
using InControl;
using UnityEngine;
using Utils.Settings;

/// <summary>
/// Holds the input platform (Controls) that matches the control scheme setting and lets scripts
/// block player input for a while. Lives on the object named "InputManager", kept across levels.
/// </summary>
public class InputManager : MonoBehaviour
{
	public static InputManager instance;

	public ITargetPlatform Controls;
	public bool InputAllowed = true;

	private int controlSchemeId = -1;

	void Awake()
	{
		// A manager from a reloaded level gives way to the one kept from before
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		// Sets the first platform; this also initializes ControlsSettings, so its own detach handler
		// (which falls back to mouse & keyboard) runs before ours
		UpdatePlatform();
		InControl.InputManager.OnDeviceDetached += OnDeviceDetached;
		Settings.GetSetting<CameraSettings>().Applied += OnCameraSettingsApplied;
	}

	void Update()
	{
		if (instance != this) return;

		UpdatePlatform();
		Controls.onUpdate();
	}

	void OnDestroy()
	{
		if (instance != this) return;

		InControl.InputManager.OnDeviceDetached -= OnDeviceDetached;
		Settings.GetSetting<CameraSettings>().Applied -= OnCameraSettingsApplied;
		instance = null;
	}

	public void BlockInputForSeconds(float seconds)
	{
		StopCoroutine("BlockInputRoutine");
		StartCoroutine("BlockInputRoutine", seconds);
	}

	IEnumerator BlockInputRoutine(float seconds)
	{
		InputAllowed = false;
		yield return new WaitForSeconds(seconds);
		InputAllowed = true;
	}

	// Picks the platform for this device and control scheme, if it is not the current one
	private void UpdatePlatform()
	{
		int schemeId = Settings.GetSetting<ControlsSettings>().ControlSchemeId;
		if (Controls != null && (Application.isMobilePlatform || schemeId == controlSchemeId)) return;

		controlSchemeId = schemeId;
		if (Application.isMobilePlatform)
		{
			Controls = Input.touchSupported ? new MobileMenuTargetPlatform() : new MobileTargetPlatform();
		}
		else if (schemeId == 1)
		{
			Controls = new ControllerTargetPlatform();
		}
		else
		{
			Controls = new DesktopTargetPlatform();
		}

		Controls.onStart();
		Controls.updateAxis();
		Controls.updateCameraSensitivity();
	}

	private void OnDeviceDetached(InputDevice device)
	{
		Controls.onDeviceChange();
		// The platform is rebuilt for the devices that are left, and the controls' listeners reload
		Controls = null;
		UpdatePlatform();
		Settings.GetSetting<ControlsSettings>().Apply();
	}

	private void OnCameraSettingsApplied(object sender, EventArgs e)
	{
		Controls.updateAxis();
		Controls.updateCameraSensitivity();
	}
}
