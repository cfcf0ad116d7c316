using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the list of players and which one is under user control; NextPlayer / PreviousPlayer
/// input hands control on. Kept across levels; players register themselves in Awake.
/// </summary>
public class PlayerManager : MonoBehaviour
{
	public delegate void PlayerSwitchedHandler(object sender);
	public event PlayerSwitchedHandler OnPlayerSwitched;

	public static PlayerManager instance;

	public List<PlayerSuperController> PlayerList = new List<PlayerSuperController>();
	public float MaximumPlayerDistance = 10f;

	private PlayerSuperController activePlayer;

	public PlayerSuperController ActivePlayerControl
	{
		get
		{
			// The first listed live player takes over when the active one is gone or no longer listed
			if (activePlayer == null || !PlayerList.Contains(activePlayer))
			{
				activePlayer = PlayerList.Find(p => p != null);
			}
			return activePlayer;
		}
	}

	void Awake()
	{
		// A manager from a reloaded level gives way to the one kept from before
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		// Not under the pause menu; a scene without a GameLogic has none
		bool paused = GameLogic.game != null && GameLogic.game.data.gamePaused;
		if (instance != this || !InputManager.instance.InputAllowed || paused) return;

		if (InputManager.instance.Controls.NextPlayer)
		{
			SwitchPlayer(1);
		}
		else if (InputManager.instance.Controls.PreviousPlayer)
		{
			SwitchPlayer(-1);
		}
	}

	public void RegisterPlayer(PlayerSuperController psc)
	{
		PlayerList.RemoveAll(p => p == null);
		if (!PlayerList.Contains(psc))
		{
			PlayerList.Add(psc);
		}
		UpdateControllable();
	}

	public GameObject GetActivePlayer()
	{
		return ActivePlayerControl != null ? ActivePlayerControl.gameObject : null;
	}

	// Hands control to the next (step 1) or previous (step -1) live player, wrapping around
	private void SwitchPlayer(int step)
	{
		int count = PlayerList.Count;
		int index = PlayerList.IndexOf(ActivePlayerControl);
		if (index < 0) return;

		for (int i = 1; i < count; i++)
		{
			PlayerSuperController next = PlayerList[((index + step * i) % count + count) % count];
			if (next != null)
			{
				activePlayer = next;
				UpdateControllable();
				if (OnPlayerSwitched != null)
				{
					OnPlayerSwitched(this);
				}
				return;
			}
		}
	}

	// Only the active player is controllable. GetComponent, since PlayerSuperController fills its
	// fields only in Start
	private void UpdateControllable()
	{
		PlayerSuperController active = ActivePlayerControl;
		foreach (PlayerSuperController player in PlayerList)
		{
			if (player == null) continue;

			PlayerInputController input = player.GetComponent<PlayerInputController>();
			if (input != null)
			{
				input.IsControllable = player == active;
			}
		}
	}
}
