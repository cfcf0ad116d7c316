/*
 * Sets the attached TextMesh to the menu CSV entry at Row for the current language, and refreshes
 * it on every language apply until the object is destroyed. The nested holder loads and parses the
 * CSV the first time Strings is read, and parses it again on each apply.
 */
using UnityEngine;
using Utils.Settings;
using System;

[RequireComponent(typeof(TextMesh))]
public class CSVMenuTextHandler : MonoBehaviour
{
	public int Row;

	void Start()
	{
		Settings.GetSetting<LanguageSettings>().Applied += SetText;
		SetText(this, EventArgs.Empty);
	}

	private void SetText(object sender, EventArgs e)
	{
		int languageId = Settings.GetSetting<LanguageSettings>().LanguageId;
		// The grid is indexed by language id first and Row second; no escaped line breaks are
		// converted here.
		GetComponent<TextMesh>().text = CSVMenuTextData.Strings[languageId, Row];
	}

	private void OnDestroy()
	{
		Settings.GetSetting<LanguageSettings>().Applied -= SetText;
	}

	private class CSVMenuTextData
	{
		public static string[,] Strings;

		private static TextAsset asset;

		static CSVMenuTextData()
		{
			asset = Resources.Load<TextAsset>("Text/menu");

			LoadStrings(null, EventArgs.Empty);

			Settings.GetSetting<LanguageSettings>().Applied += LoadStrings;
		}

		private static void LoadStrings(object sender, EventArgs e)
		{
			Strings = CSVReader.SplitCsvGrid(asset.text);
		}
	}
}
