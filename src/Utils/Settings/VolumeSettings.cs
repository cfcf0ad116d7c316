/*
 * Keeps the master volume. It is loaded from PlayerPrefs clamped to 0..1, so a stored 1.5 becomes
 * 1, or taken from the listener's current volume when nothing is stored; ApplySetting pushes it to
 * AudioListener.volume.
 */
using UnityEngine;

namespace Utils.Settings
{
	/// <summary>
	/// Represents the master volume of the audio listener
	/// </summary>
	public class VolumeSettings : Utils.Settings.Setting
	{
		private string MasterVolumeKey = "MasterVolume";

		private float masterVolume;

		public float MasterVolume
		{
			get
			{
				return masterVolume;
			}
			set
			{
				masterVolume = value;
				OnValueChanged (this, System.EventArgs.Empty);
			}
		}

		protected override void InitSetting ()
		{
			LoadSetting ();
		}

		protected override void LoadSetting ()
		{
			if (HasKey (MasterVolumeKey))
			{
				MasterVolume = GetFloat (MasterVolumeKey);
				MasterVolume = Mathf.Clamp01 (MasterVolume);
			}
			else
			{
				// This default keeps the volume the listener already has, so a first Apply leaves
				// it unchanged.
				MasterVolume = AudioListener.volume;
			}
		}

		protected override void SaveSetting ()
		{
			SetFloat (MasterVolumeKey, MasterVolume);
		}

		protected override void ApplySetting ()
		{
			AudioListener.volume = MasterVolume;
		}
	}
}
