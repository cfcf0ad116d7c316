/*
 * Keeps the selected control scheme as an index into the names returned by GetControls, persisted
 * in PlayerPrefs under one key.
 */
using UnityEngine;

using InControl;

namespace Utils.Settings
{
	/// <summary>
	/// Represents the settings about the input type of the user
	/// </summary>
	public class ControlsSettings : Utils.Settings.Setting
	{
		private string ControlSchemeKey = "ControlScheme";

		private int controlSchemeId;

		public int ControlSchemeId
		{
			get
			{
				return controlSchemeId;
			}
			set
			{
				controlSchemeId = value;
				OnValueChanged (this, System.EventArgs.Empty);
			}
		}

		protected override void InitSetting ()
		{
			// Whenever a device detaches and no InControl devices remain, the scheme falls back to
			// index 0, the only entry GetControls then offers.
			InControl.InputManager.OnDeviceDetached += (obj) =>
			{
				if (InControl.InputManager.Devices.Count == 0)
				{
					ControlSchemeId = 0;
				}
			};
			LoadSetting ();
		}

		protected override void LoadSetting ()
		{
			if (HasKey (ControlSchemeKey))
			{
				// Clamping to the current list length means a stored 1 loads as 0 when no
				// controller is connected.
				ControlSchemeId = Mathf.Clamp (GetInt (ControlSchemeKey), 0, GetControls().Length - 1);
			}
			else
			{
				ControlSchemeId = 0;
			}
		}

		protected override void SaveSetting ()
		{
			SetInt (ControlSchemeKey, ControlSchemeId);
		}

		public string[] GetControls()
		{
			if(InControl.InputManager.Devices.Count > 0)
			{
				return new string[]
				{
					"Mouse & Keyboard",
					"Controller"
				};
			}
			else
			{
				return new string[]
				{
					"Mouse & Keyboard"
				};
			}
		}
	}
}
