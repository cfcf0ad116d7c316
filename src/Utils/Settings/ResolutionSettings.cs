/*
 * Keeps a fullscreen flag and an index into Screen.resolutions, loading both from PlayerPrefs and
 * writing them to the screen only in ApplySetting. The index links GetResolutions, which lists the
 * entries as width x height in the same order, with ApplySetting, which looks the index up again.
 */
using UnityEngine;

namespace Utils.Settings
{
	/// <summary>
	/// Represents the settings about the fullscreen resolution and mode
	/// </summary>
	public class ResolutionSettings : Utils.Settings.Setting
	{
		private string ResolutionKey = "Resolution";
		private string FullscreenKey = "Fullscreen";

		private int resolutionId;
		private bool fullscreen;
		
		public int ResolutionId
		{
			get
			{
				return resolutionId;
			}
			set
			{
				resolutionId = value;
				OnValueChanged (this, System.EventArgs.Empty);
			}
		}
		public bool Fullscreen
		{
			get
			{
				return fullscreen;
			}
			set
			{
				fullscreen = value;
				OnValueChanged (this, System.EventArgs.Empty);
			}
		}

		protected override void InitSetting ()
		{
			LoadSetting();
		}

		protected override void LoadSetting ()
		{
			if (HasKey (ResolutionKey))
			{
				ResolutionId = GetInt(ResolutionKey);
				ResolutionId = Mathf.Clamp (ResolutionId, 0, Screen.resolutions.Length - 1);
			}
			else
			{
				// Without a stored key the index is the first entry matching the current width and
				// height. If none matches it falls back to the last entry, so with three entries
				// and no match it is 2.
				int id = Screen.resolutions.Length -1;
				for (int i = 0; i < Screen.resolutions.Length; i++)
				{
					if (Screen.resolutions[i].width == Screen.currentResolution.width)
					{
						if (Screen.resolutions[i].height == Screen.currentResolution.height)
						{
							id = i;
							break;
						}
					}
				}
				ResolutionId = id;
			}

			if (HasKey (FullscreenKey))
			{
				Fullscreen = GetBool (FullscreenKey);
			}
			else
			{
				Fullscreen = Screen.fullScreen;
			}
		}

		protected override void SaveSetting ()
		{
			SetInt (ResolutionKey, ResolutionId);
			SetBool (FullscreenKey, Fullscreen);
		}

		protected override void ApplySetting ()
		{
			// SetResolution is skipped when width, height and fullscreen mode already match, so
			// nothing changes on screen.
			if (Screen.resolutions [ResolutionId].width == Screen.currentResolution.width)
			{
				if (Screen.resolutions [ResolutionId].height == Screen.currentResolution.height && Screen.fullScreen == Fullscreen)
				{
					return;
				}
			}
			Screen.SetResolution (Screen.resolutions [ResolutionId].width, Screen.resolutions [ResolutionId].height, Fullscreen);
		}

		public string[] GetResolutions()
		{
			string[] returnResolutions = new string[Screen.resolutions.Length];
			for (int i = 0; i < Screen.resolutions.Length; i++)
			{
				returnResolutions[i] = Screen.resolutions[i].width + "x" + Screen.resolutions[i].height;
			}
			return returnResolutions;
		}
	}
}
