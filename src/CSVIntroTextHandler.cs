/*
 * Fills the attached UI Text with one localized entry from the intro CSV and refreshes it whenever
 * the language setting is applied. A nested static holder parses the CSV on first use and parses
 * it again on each apply. Start subscribes the handler and shows the text at once, and OnDestroy
 * unsubscribes it.
 */
using UnityEngine;
using System;
using Utils.Settings;

[RequireComponent(typeof(UnityEngine.UI.Text))]
public class CSVIntroTextHandler : MonoBehaviour
{
	private class CSVIntroTextData
	{
		/// <summary>
		/// Parsed grid: the first index is chosen by language id and the second by a handler's Row.
		/// </summary>
		public static string[,] Strings;

		private static TextAsset asset;

		static CSVIntroTextData()
		{
			asset = Resources.Load<TextAsset>("Text/intro");

			LoadStrings(null, EventArgs.Empty);

			Settings.GetSetting<LanguageSettings>().Applied += LoadStrings;
		}

		private static void LoadStrings(object sender, EventArgs e)
		{
			Strings = CSVReader.SplitCsvGrid(asset.text);
		}
	}

	public int Row;

	private void Start()
	{
		Settings.GetSetting<LanguageSettings>().Applied += SetText;
		SetText(this, EventArgs.Empty);
	}

	private void SetText(object sender, EventArgs e)
	{
		int languageId = Settings.GetSetting<LanguageSettings>().LanguageId;
		// The cell's two-character sequence backslash-n is turned into a real line break.
		GetComponent<UnityEngine.UI.Text>().text = CSVIntroTextData.Strings[languageId, Row].Replace("\\n", "\n");
	}

	private void OnDestroy()
	{
		Settings.GetSetting<LanguageSettings>().Applied -= SetText;
	}
}
