using System;
using System.Collections.Generic;

namespace Utils.Settings
{
	/// <summary>
	/// This static class represents a Settings Collection to manage different types of settings
	/// </summary>
	public abstract class Settings
	{
		/// <summary>
		/// Abstract only so it cannot be instantiated; all members are static.
		/// </summary>
		static Settings()
		{
			settings = new Dictionary<Type, Setting> ();
		}

		private static Dictionary<Type, Setting> settings;

		/// <summary>
		/// Gets a setting of the specific setting type
		/// </summary>
		/// <typeparam name="T">The type of setting, which derived from Setting</typeparam>
		public static T GetSetting<T> () where T : Setting, new ()
		{
			// One instance per type, created on first request; its constructor loads from
			// PlayerPrefs at once.
			if (settings.ContainsKey (typeof(T)))
			{
				return (T)settings [typeof(T)];
			}
			else
			{
				T setting = new T ();
				settings.Add (typeof(T), setting);
				return setting;
			}
		}

		/// <summary>
		/// Saves the setting to the PlayerPrefs
		/// </summary>
		/// <param name="apply">If set to <c>true</c> save and applys the settings.</param>
		public static void Save(bool apply = false)
		{
			// Only settings already requested through GetSetting are affected; others are neither
			// saved nor loaded.
			foreach (KeyValuePair<Type, Setting> sItem in settings)
			{
				sItem.Value.Save (apply);
			}
		}

		/// <summary>
		/// Loads the setting from the PlayerPrefs
		/// </summary>
		/// <param name="apply">If set to <c>true</c> load and applys the settings.</param>
		public static void Load(bool apply = false)
		{
			foreach (KeyValuePair<Type, Setting> sItem in settings)
			{
				sItem.Value.Load (apply);
			}
		}

		/// <summary>
		/// Applys the setting files
		/// </summary>
		public static void Apply()
		{
			foreach (KeyValuePair<Type, Setting> sItem in settings)
			{
				sItem.Value.Apply ();
			}
		}
	}
}
