/*
 * Holds the camera axis inversion flags and the camera sensitivity. They are read from PlayerPrefs
 * through the base Setting helpers at construction and on Load, and written back on Save. Every
 * property setter raises ValueChanged, so each load raises it once per value. Nothing is pushed to
 * a camera here; callers read the properties.
 */
using UnityEngine;

namespace Utils.Settings
{
	/// <summary>
	/// Represents the Settings about camera sensitivity and inversion
	/// </summary>
	public class CameraSettings : Utils.Settings.Setting
	{
		private string InvertXAxisKey = "InvertXAxis";
		private string InvertYAxisKey = "InvertYAxis";
		private string CameraSensitivityKey = "CameraSensitivity";

		private bool invertXAxis;
		private bool invertYAxis;
		private int cameraSensitivity;

		public bool InvertXAxis
		{
			get
			{
				return invertXAxis;
			}
			set
			{
				invertXAxis = value;
				OnValueChanged (this, System.EventArgs.Empty);
			}
		}
		public bool InvertYAxis
		{
			get
			{
				return invertYAxis;
			}
			set
			{
				invertYAxis = value;
				OnValueChanged (this, System.EventArgs.Empty);
			}
		}
		public int CameraSensitivity
		{
			get
			{
				return cameraSensitivity;
			}
			set
			{
				cameraSensitivity = value;
				OnValueChanged (this, System.EventArgs.Empty);
			}
		}

		protected override void InitSetting ()
		{
			LoadSetting ();
		}

		protected override void LoadSetting ()
		{
			if (HasKey (InvertXAxisKey))
			{
				InvertXAxis = GetBool (InvertXAxisKey);
			}
			else
			{
				InvertXAxis = false;
			}
			if (HasKey (InvertYAxisKey))
			{
				InvertYAxis = GetBool (InvertYAxisKey);
			}
			else
			{
				// Without a stored key the Y axis defaults to inverted, while the X axis does not.
				InvertYAxis = true;
			}

			if (HasKey (CameraSensitivityKey))
			{
				// Stored sensitivity is clamped to 1..10 on load, so a stored 15 becomes 10; the
				// setter and SaveSetting do not clamp.
				CameraSensitivity = Mathf.Clamp (GetInt (CameraSensitivityKey), 1, 10);
			}
			else
			{
				CameraSensitivity = 5;
			}
		}

		protected override void SaveSetting ()
		{
			SetBool (InvertXAxisKey, InvertXAxis);
			SetBool (InvertYAxisKey, InvertYAxis);
			SetInt (CameraSensitivityKey, CameraSensitivity);
		}
	}
}
