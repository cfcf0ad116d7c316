using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Utils.Helpers
{
	public static class StringHelper
	{
		/// <summary>
		/// Cuts a text at word boundaries into pages that fit the box of the given UI text: a line
		/// holds rect width / (fontSize * 0.5) characters, a page rect height / (fontSize * lineSpacing)
		/// lines. A word longer than a line is cut.
		/// </summary>
		public static List<string> SplitPagewise(string text, UnityEngine.UI.Text uiText)
		{
			Rect rect = uiText.rectTransform.rect;
			int lineLength = Mathf.Max(1, Mathf.FloorToInt(rect.width / (uiText.fontSize * 0.5f)));
			int linesPerPage = Mathf.Max(1, Mathf.FloorToInt(rect.height / (uiText.fontSize * uiText.lineSpacing)));

			// Fill lines word by word
			List<string> lines = new List<string>();
			StringBuilder line = new StringBuilder();
			foreach (string w in (text ?? string.Empty).Split(new char[] { ' ', '\t', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				string word = w;
				if (line.Length > 0 && line.Length + 1 + word.Length > lineLength)
				{
					lines.Add(line.ToString());
					line.Length = 0;
				}
				while (word.Length > lineLength)
				{
					if (line.Length > 0)
					{
						lines.Add(line.ToString());
						line.Length = 0;
					}
					lines.Add(word.Substring(0, lineLength));
					word = word.Substring(lineLength);
				}
				if (line.Length > 0)
				{
					line.Append(' ');
				}
				line.Append(word);
			}
			if (line.Length > 0 || lines.Count == 0)
			{
				lines.Add(line.ToString());
			}

			// Group lines into pages
			List<string> pages = new List<string>();
			for (int i = 0; i < lines.Count; i += linesPerPage)
			{
				pages.Add(string.Join("\n", lines.GetRange(i, Mathf.Min(linesPerPage, lines.Count - i))));
			}
			return pages;
		}
	}
}
