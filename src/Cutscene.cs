/*
 * Plays a scripted dialogue. The camera is eased to CameraPosition while facing CameraTarget, and
 * a speech bubble pages through Lines. Each interact or jump press shows the next page and fires
 * the Animations trigger for the line that page came from. Lines and Animations are rebuilt from
 * CinematicCSV on each language apply. StartCutscene switches to the cutscene state and disables
 * CameraController; EndCutscene restores both and updates other cutscenes' EnabledForPlaying,
 * which the triggers read together with IsPlaying and HasBeenPlayed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Utils;
using Utils.Helpers;
using Utils.Settings;

public class Cutscene : MonoBehaviour
{
	[Header("Camera")]
	public Transform CameraPosition;

	public Transform CameraTarget;

	[Header("Speech Bubble")]
	public SpeechBubble SpeechBubblePrefab;

	public Transform SpeechBubbleTarget;

	public TextAsset CinematicCSV;

	public List<string> Lines;

	public List<string> Animations;

	public List<AudioClip> SoundClips;

	public List<Cutscene> DisableCutscenes;

	public List<Cutscene> EnableCutscenes;

	private Camera cam;

	private SpeechBubble speechBubble;

	private bool playing;

	/// <summary>
	/// Set when the cutscene ends, so the triggers skip it afterward; StartCutscene clears it.
	/// </summary>
	private bool played;

	/// <summary>
	/// Both IDs start at 0, so Update fires a trigger only on reaching a page from a line other
	/// than the last one triggered.
	/// </summary>
	private int animationID;

	private int lastAnimationID;

	public Animator animator;

	public float LerpSpeed = 4f;

	[Header("Cutscene flow")]
	public bool EnabledForPlaying = true;

	public bool IsPlaying
	{
		get
		{
			return playing;
		}
	}

	public bool HasBeenPlayed
	{
		get
		{
			return played;
		}
	}

	// Use this for initialization
	private void Start()
	{
		cam = Camera.main;
		Settings.GetSetting<LanguageSettings>().Applied += OnLanguageApplied;
		// Runs before the bubble exists, so this first call fills only Lines and Animations.
		OnLanguageApplied(this, EventArgs.Empty);

		speechBubble = Instantiate(SpeechBubblePrefab);
		// A later language change splits the pages again, keeping the current page.
		speechBubble.SetText(Lines);
	}

	private void OnDestroy()
	{
		Settings.GetSetting<LanguageSettings>().Applied -= OnLanguageApplied;
	}

	public void OnLanguageApplied(object sender, EventArgs args)
	{
		if (CinematicCSV != null)
		{
			Lines.Clear();

			// Lines gets a new list, so the Clear above affects only the old one.
			Lines = getLinesFromCSV(CSVReader.SplitCsvGrid(CinematicCSV.text));
			Animations = getAnimationsFromCSV(CSVReader.SplitCsvGrid(CinematicCSV.text));
			if (speechBubble != null)
			{
				// Keeps the page index, which the bubble clamps to the new page count.
				speechBubble.SetText(Lines, false);
			}
		}
	}

	List<string> getAnimationsFromCSV(string[,] csv)
	{
		List<string> animations = new List<string>();
		// Index 0 of the first dimension holds animation names. The last slot of the second
		// dimension is left out, so a length of 5 gives 4 entries.
		for (int i = 0; i < csv.GetLength(1) - 1; i++)
		{
			animations.Add(csv[0, i]);
		}
		return animations;
	}
	List<string> getLinesFromCSV(string[,] csv)
	{
		List<string> lines = new List<string>();
		for (int i = 0; i < csv.GetLength(1) - 1; i++)
		{
			// Language 0 reads first index 1, because index 0 holds the animations.
			lines.Add(csv[Settings.GetSetting<LanguageSettings>().LanguageId + 1, i]);
		}
		return lines;
	}

	private void Update()
	{
		if (!playing)
		{
			return;
		}

		// Interact or jump advances the pages, and on the last page the same press ends the
		// cutscene.
		if (InputManager.instance.Controls.InteractionDown || InputManager.instance.Controls.JumpDown)
		{
			if (speechBubble.HasNextPage())
			{
				speechBubble.ShowNextPage(false);
				// Maps the page to its source line, so when a line spans several pages only its
				// first page fires the trigger; "0" means no animation.
				if (speechBubble.GetEquivalentIDOfSourceList(speechBubble.CurrentPage) != lastAnimationID)
				{
					animationID = speechBubble.GetEquivalentIDOfSourceList(speechBubble.CurrentPage);
					lastAnimationID = animationID;
					if (Animations[animationID] != "0")
					{
						animator.SetTrigger(Animations[animationID]);
					}
				}
			}
			else
			{
				EndCutscene();
			}
		}
	}

	private void LateUpdate()
	{
		if (!playing)
		{
			return;
		}

		// Eases by LerpSpeed*deltaTime each frame; CameraController is disabled meanwhile, so it
		// does not overwrite the camera.
		cam.transform.position = Vector3.Lerp(cam.transform.position, CameraPosition.transform.position, LerpSpeed * Time.deltaTime);
		cam.transform.rotation = QuaternionHelper.LookAtLerp(cam.transform.rotation, cam.transform.position, CameraTarget.position, LerpSpeed * Time.deltaTime);
	}

	public void StartCutscene()
	{
		if (!EnabledForPlaying)
		{
			return;
		}

		Metrics.Instance.Write("Started cutscene", new string[] { this.gameObject.name });
		GameLogic.game.changeState(new CutsceneState());

		cam.GetComponent<CameraController>().enabled = false;
		speechBubble.gameObject.SetActive(true);
		speechBubble.Show();
		playing = true;
		played = false;
	}

	public void EndCutscene()
	{
		Metrics.Instance.Write("Ended cutscene", new string[] { this.gameObject.name });

		cam.GetComponent<CameraController>().enabled = true;
		GameLogic.game.changeState(new PlayState());

		speechBubble.Hide();
		playing = false;
		played = true;

		// Enabling runs before disabling, so a cutscene in both lists ends up disabled.
		foreach (Cutscene c in EnableCutscenes)
		{
			c.EnabledForPlaying = true;
		}

		foreach (Cutscene c in DisableCutscenes)
		{
			c.EnabledForPlaying = false;
		}
	}
}
