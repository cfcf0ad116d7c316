/*
 * Keeps the chosen language as an index into GetLanguages, loaded from and saved to PlayerPrefs.
 * Stored ids are clamped into that list on load, so a stored 5 becomes 1.
 */
using UnityEngine;

namespace Utils.Settings
{
	/// <summary>
	/// Represents the settings about the current game language
	/// </summary>
	public class LanguageSettings : Utils.Settings.Setting
	{
		private string LanguageKey = "Language";

		private int languageId;

		public int LanguageId
		{
			get
			{
				return languageId;
			}
			set
			{
				languageId = value;
				OnValueChanged (this, System.EventArgs.Empty);
			}
		}

		protected override void InitSetting ()
		{
			LoadSetting ();
		}

		protected override void LoadSetting ()
		{
			if (HasKey (LanguageKey))
			{
				LanguageId = Mathf.Clamp (GetInt (LanguageKey), 0, GetLanguages().Length - 1);
			}
			else
			{
				LanguageId = 0;
			}
		}

		protected override void SaveSetting ()
		{
			SetInt (LanguageKey, LanguageId);
		}

		/// <summary>
		/// Stored ids refer to positions in this array, so reordering it changes what saved choices
		/// mean.
		/// </summary>
		public string[] GetLanguages()
		{
			return new string[]
			{
				"English",
				"Deutsch"
			};
		}
	}
}
