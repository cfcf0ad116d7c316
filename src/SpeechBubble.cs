/*
 * Shows text in pages that fit the Text component. SetText splits each source line into pages and
 * records in Mappings which line each page came from. The CurrentPage setter clamps the index and
 * refreshes the text. ShowNextPage and ShowPreviousPage step through the pages, either cycling or
 * stopping at an end and returning false. Show and Hide toggle the bubble, arrow and text
 * together.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils.Helpers;
using System;
using System.Collections.Generic;
using Utils.Settings;

public class SpeechBubble : MonoBehaviour
{
	[Header("Content")]
	public int TextAssetID;

	[Header("UI element references")]
	public Image Bubble;

	public RawImage Arrow;

	public Text Text;

	private int currentPage;

	[Header("Visibility")]
	public bool HideOnStartup = true;

	private List<string> linesAsPages = new List<string>();

	public Dictionary<int, int> Mappings = new Dictionary<int, int>();
   
	private void Start()
	{
		if (Bubble == null)
		{
			Debug.LogError("SpeechBubble has no Bubble image linked!");
		}

		if (Arrow == null)
		{
			Debug.LogError("SpeechBubble has no Arrow image linked!");
		}

		if (Text == null)
		{
			Debug.LogError("SpeechBubble has no Text (UI Component) linked!");
		}

		// Shows empty text when there are no pages.
		Text.text = linesAsPages.Count > 0 ? linesAsPages[currentPage] : string.Empty;

		if (HideOnStartup)
		{
			Hide();
		}
	}

	public void SetText(List<string> lines, bool resetCurrentPage = true)
	{
		if (resetCurrentPage)
		{
			CurrentPage = 0;
		}

		linesAsPages.Clear();
		Mappings.Clear();
		for (int i = 0; i < lines.Count; i++)
		{
			List<string> pages = StringHelper.SplitPagewise(lines[i], Text);

			// linesAsPages grows only after this loop, so j runs exactly over the indexes the new
			// pages will take.
			for (int j = linesAsPages.Count; j < linesAsPages.Count + pages.Count; j++)
			{
				Mappings.Add(j, i);
			}
			linesAsPages.AddRange(pages);
		}
		// Assigning the setter clamps the kept index to the new page count and refreshes the text.
		CurrentPage = currentPage;

	}

	public int GetEquivalentIDOfSourceList(int currentPage)
	{
		// The dictionary indexer throws for a page with no mapping, such as any page when the list
		// is empty.
		return Mappings[currentPage];
	}

	public void Show()
	{
		Bubble.gameObject.SetActive(true);
		Arrow.gameObject.SetActive(true);
		Text.gameObject.SetActive(true);
	}

	public void Hide()
	{
		Bubble.gameObject.SetActive(false);
		Arrow.gameObject.SetActive(false);
		Text.gameObject.SetActive(false);
	}

	public int CurrentPage
	{
		get
		{
			return currentPage;
		}
		set
		{
			currentPage = value;
			// The upper clamp runs first, so with zero pages the index goes to -1 and then back to
			// 0.
			if (currentPage > linesAsPages.Count - 1)
			{
				currentPage = linesAsPages.Count - 1;
			}
			if (currentPage < 0)
			{
				currentPage = 0;
			}
			Text.text = linesAsPages.Count > 0 ? linesAsPages[currentPage] : string.Empty;
		}
	}

	public bool ShowNextPage(bool cycle = false)
	{
		bool result = true;

		currentPage++;
		// With 3 pages on page 2, the index becomes 3: cycling wraps it to 0, otherwise it stays
		// at 2 and the call returns false.
		if (currentPage >= linesAsPages.Count)
		{
			if (cycle)
			{
				currentPage = 0;
			}
			else
			{
				currentPage = linesAsPages.Count - 1;
				result = false;
			}
		}

		Text.text = linesAsPages.Count > 0 ? linesAsPages[currentPage] : string.Empty;
		return result;
	}

	public bool HasNextPage()
	{
		return currentPage < linesAsPages.Count - 1;
	}

	public bool ShowPreviousPage(bool cycle = false)
	{
		bool result = true;

		currentPage--;

		if (currentPage < 0)
		{
			if (cycle)
			{
				currentPage = linesAsPages.Count - 1;
			}
			else
			{
				currentPage = 0;
				result = false;
			}
		}

		Text.text = linesAsPages.Count > 0 ? linesAsPages[currentPage] : string.Empty;

		return result;
	}

	public bool HasPreviousPage()
	{
		return currentPage > 0;
	}
}
