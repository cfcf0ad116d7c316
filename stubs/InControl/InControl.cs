// Stand-in for the InControl input library, written from the game's callers (ControllerTargetPlatform,
// ControlsSettings); no library source. The host attaches or detaches gamepads and sets their control
// values each frame; the frame loop calls InputManager.EndFrame after each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public enum InputControlType
	{
		LeftStickX, LeftStickY, RightStickX, RightStickY,
		DPadUp, DPadDown, DPadLeft, DPadRight,
		Action1, Action2, Action3, Action4,
		LeftBumper, RightBumper, LeftTrigger, RightTrigger,
		Start, Back
	}

	/// <summary>
	/// One button or axis of a device. Absolute values under LowerDeadZone read 0; any other value
	/// counts as pressed.
	/// </summary>
	public class InputControl
	{
		public float LowerDeadZone;

		internal float rawValue;
		private bool lastState;

		public float Value
		{
			get { return Mathf.Abs(rawValue) < LowerDeadZone ? 0f : rawValue; }
		}

		public bool IsPressed
		{
			get { return Value != 0f; }
		}

		/// <summary>Pressed this frame and not the last.</summary>
		public bool WasPressed
		{
			get { return IsPressed && !lastState; }
		}

		public static implicit operator float(InputControl control)
		{
			return control.Value;
		}

		public static implicit operator bool(InputControl control)
		{
			return control.IsPressed;
		}

		internal void EndFrame()
		{
			lastState = IsPressed;
		}
	}

	public class InputDevice
	{
		/// <summary>The device in use while none is attached: its controls always read 0.</summary>
		public static readonly InputDevice Null = new InputDevice("None");

		public string Name;

		private readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

		public InputDevice(string name)
		{
			Name = name;
		}

		public InputControl GetControl(InputControlType type)
		{
			InputControl control;
			if (!controls.TryGetValue(type, out control))
			{
				control = new InputControl();
				controls[type] = control;
			}
			return control;
		}

		/// <summary>Host hook: sets a control's raw value (buttons 0 or 1, axes -1..1). Ignored on the null device.</summary>
		public void SetControl(InputControlType type, float value)
		{
			if (this == Null) return;
			GetControl(type).rawValue = value;
		}

		internal void EndFrame()
		{
			foreach (InputControl control in controls.Values)
			{
				control.EndFrame();
			}
		}
	}

	public static class InputManager
	{
		private static readonly List<InputDevice> devices = new List<InputDevice>();

		public static event Action<InputDevice> OnDeviceDetached;

		public static List<InputDevice> Devices
		{
			get { return devices; }
		}

		/// <summary>The last attached device, or InputDevice.Null when none is attached.</summary>
		public static InputDevice ActiveDevice
		{
			get { return devices.Count > 0 ? devices[devices.Count - 1] : InputDevice.Null; }
		}

		/// <summary>Host hook: a gamepad is plugged in.</summary>
		public static void AttachDevice(InputDevice device)
		{
			if (!devices.Contains(device))
			{
				devices.Add(device);
			}
		}

		/// <summary>Host hook: a gamepad is unplugged; listeners hear of it after it left Devices.</summary>
		public static void DetachDevice(InputDevice device)
		{
			if (devices.Remove(device) && OnDeviceDetached != null)
			{
				OnDeviceDetached(device);
			}
		}

		/// <summary>Stores every control's pressed state as "last frame"; the host's frame loop calls it.</summary>
		internal static void EndFrame()
		{
			foreach (InputDevice device in devices)
			{
				device.EndFrame();
			}
		}
	}
}
