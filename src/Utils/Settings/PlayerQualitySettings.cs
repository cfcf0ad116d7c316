/*
 * Keeps a quality level index that matches QualitySettings.names, defaulting to the engine's
 * current level when nothing is stored.
 */
using UnityEngine;

namespace Utils.Settings
{
	/// <summary>
	/// Represents the setting about the quality of the graphic effects
	/// </summary>
	public class PlayerQualitySettings : Utils.Settings.Setting
	{
		private string QualityKey = "QualityLevel";

		private int qualityLevelId;

		public int QualityLevelId
		{
			get
			{
				return qualityLevelId;
			}
			set
			{
				qualityLevelId = value;
				OnValueChanged (this, System.EventArgs.Empty);
			}
		}

		protected override void InitSetting ()
		{
			LoadSetting ();
		}

		protected override void LoadSetting ()
		{
			if (HasKey (QualityKey))
			{
				// A stored index beyond the defined quality levels loads as the last level
				// instead.
				QualityLevelId = Mathf.Clamp (GetInt (QualityKey), 0, QualitySettings.names.Length - 1);
			}
			else
			{
				QualityLevelId = QualitySettings.GetQualityLevel ();
			}
		}

		protected override void SaveSetting ()
		{
			SetInt (QualityKey, QualityLevelId);
		}

		protected override void ApplySetting ()
		{
			// Only this step changes the engine quality; Load and Save alone leave it as it is.
			QualitySettings.SetQualityLevel (QualityLevelId);
		}

		public string[] GetQualityLevels()
		{
			return QualitySettings.names;
		}
	}
}
