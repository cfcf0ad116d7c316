/*
 * Base for settings stored in PlayerPrefs. Subclasses fill in InitSetting, LoadSetting,
 * SaveSetting and ApplySetting, and the public Init, Load, Save and Apply wrap them, raising the
 * matching event afterwards. Load and Save chain into Apply when passed true. The static helpers
 * read and write PlayerPrefs directly, with booleans stored as integers.
 */
using UnityEngine;

namespace Utils.Settings
{
	public abstract class Setting
	{
		public delegate void ChangedEventHandler (object sender, System.EventArgs e);
		/// <summary>
		/// Called when the setting has initialized
		/// </summary>
		public event ChangedEventHandler Initialized;
		/// <summary>
		/// Called when the setting has loaded
		/// </summary>
		public event ChangedEventHandler Loaded;
		/// <summary>
		/// Called when the setting has saved
		/// </summary>
		public event ChangedEventHandler Saved;
		/// <summary>
		/// Called when the setting has applied
		/// </summary>
		public event ChangedEventHandler Applied;
		/// <summary>
		/// Called when the setting has changed
		/// </summary>
		public event ChangedEventHandler ValueChanged;

		/// <summary>
		/// The constructor calls the virtual InitSetting, which in C# reaches the subclass
		/// override. Subclass field initializers have already run, so their key strings are set,
		/// but no handler can be attached yet when Initialized fires from here.
		/// </summary>
		public Setting()
		{
			Init ();
		}

		protected void OnValueChanged(object sender, System.EventArgs e)
		{
			if (ValueChanged != null)
			{
				ValueChanged (sender, e);
			}
		}

		public static bool HasKey (string key)
		{
			return PlayerPrefs.HasKey(key);
		}
		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt (key, value);
		}
		public static int GetInt(string key)
		{
			return PlayerPrefs.GetInt(key);
		}
		public static void SetFloat(string key, float value)
		{
			PlayerPrefs.SetFloat(key, value);
		}
		public static float GetFloat(string key)
		{
			return PlayerPrefs.GetFloat(key);
		}
		public static void SetBool(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}
		public static bool GetBool(string key)
		{
			// Any stored value above 0 reads as true; PlayerPrefs returns 0 for a missing key,
			// which reads as false.
			return PlayerPrefs.GetInt (key) > 0;
		}
		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}
		public static string GetString(string key)
		{
			return PlayerPrefs.GetString(key);
		}

		protected virtual void InitSetting()
		{
		}
		protected virtual void LoadSetting()
		{
		}
		protected virtual void SaveSetting()
		{
		}
		protected virtual void ApplySetting()
		{
		}

		public void Init()
		{
			InitSetting ();
			if (Initialized != null)
			{
				Initialized (this, System.EventArgs.Empty);
			}
		}

		public void Load(bool apply = false)
		{
			LoadSetting ();
			if (Loaded != null)
			{
				Loaded (this, System.EventArgs.Empty);
			}
			if (apply)
			{
				Apply ();
			}
		}

		public void Save(bool apply = false)
		{
			SaveSetting ();
			if (Saved != null)
			{
				Saved (this, System.EventArgs.Empty);
			}
			if (apply)
			{
				Apply ();
			}
		}

		public void Apply()
		{
			ApplySetting ();
			if (Applied != null)
			{
				Applied (this, System.EventArgs.Empty);
			}
		}
	}
}
