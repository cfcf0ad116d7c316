using UnityEngine;

/// <summary>
/// Owns the current game state and forwards the frame messages to it. Kept across levels; a second
/// GameLogic destroys itself.
/// </summary>
public class GameLogic : MonoBehaviour
{
    public static GameLogic game;

    public IGameState state;
    public IGameState LastState;
    public GameData data = new GameData();

    [Header("Debug")]
    public bool StartInSandbox;

    void Awake()
    {
        if (game != null && game != this)
        {
            Destroy(gameObject);
            return;
        }
        game = this;
        DontDestroyOnLoad(gameObject);
        // The master volume has no screen of its own: it joins the Settings collection here, so it is
        // loaded and applied at start and saved with the others
        Utils.Settings.Settings.GetSetting<Utils.Settings.VolumeSettings>().Apply();
    }

    void Start()
    {
        if (game != this)
            return;

        if (StartInSandbox)
        {
            changeState(new SandboxPlayState());
        }
        else
        {
            changeState(new IntroState());
        }
    }

    public void changeState(IGameState next)
    {
        LastState = state;
        if (state != null)
        {
            state.exitState(this);
        }
        state = next;
        next.enterState(this);
    }

    void Update()
    {
        if (game == this && state != null)
            state.update(this);
    }

    void LateUpdate()
    {
        if (game == this && state != null)
            state.lateUpdate(this);
    }

    void OnGUI()
    {
        if (game == this && state != null)
            state.onGUI(this);
    }
}
