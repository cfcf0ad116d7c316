/*
 * Sets the target frame rate, turns the chosen language into a numeric index and, while
 * AllowTeleport is set, offers debug shortcuts in Update. These reload the current scene, move
 * both players to a checkpoint and open its obstacle, or move them to the ending. Awake claims
 * _instance and keeps it across scene loads, and any later copy destroys its own GameObject. The
 * instance getter falls back to FindObjectOfType when it is used before any Awake has run.
 * Teleports read PlayerManager.instance.PlayerList and the arrays TeleportPositions,
 * TeleportActuators and EndActuators set in the inspector.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    public enum GameLanguages
    {
        GERMAN,
        ENGLISH
    }

    public int TargetFrameRate = 50;

    public KeyCode DebugReset;

    public KeyCode TeleportToEnding;

    public GameObject[] TeleportPositions;
    public GameObject[] TeleportActuators;
    public Actuator[] EndActuators;
    public bool AllowTeleport;

    private static GameManager _instance;
    public static GameManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    private GameLanguages selectedLanguage;
    public GameLanguages SelectedLanguage
    {
        get { return selectedLanguage; }
        // The setter updates LanguageIndex before storing the enum so the two stay matched.
        // Writing selectedLanguage directly would leave the index out of date.
        set { LanguageIndex = getLanguageIndex(value); selectedLanguage = value; }
    }

    [ReadOnly]
    public int LanguageIndex;

    void Awake()
    {
        AllowTeleport = true;

        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else {
            if (this != _instance)
            {
                // Destroy takes effect at the end of the frame, so the rest of this Awake still
                // runs for the duplicate.
                Destroy(this.gameObject);
            }
        }

        Application.targetFrameRate = TargetFrameRate;

        // selectedLanguage defaults to the first enum value, GERMAN, so if nothing sets it the
        // index is 2.
        LanguageIndex = getLanguageIndex(SelectedLanguage);
    }

    /// <summary>
    /// GetKeyDown is polled once per frame, so each press is handled once.
    /// </summary>
    void Update()
    {
        if (AllowTeleport)
        {
            if (Input.GetKeyDown(DebugReset))
            {
                // Reloads the current scene by its index. This GameManager persists while the
                // scene's objects are created again.
                Application.LoadLevel(Application.loadedLevel);
            }
            if (Input.GetKeyDown(TeleportToEnding))
            {
                TeleportToEnd();
            }
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                // Keys 1 to 6 map to indices 0 to 5, used as the same index into TeleportPositions
                // and TeleportActuators. Both arrays need at least six entries for every key to
                // work.
                Teleport(0, 0);
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                Teleport(1, 1);
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                Teleport(2, 2);
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                Teleport(3, 3);
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                Teleport(4, 4);
            }
            if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                Teleport(5, 5);
            }
        }
    }

    private void Teleport(int pos, int actuator)
    {
        GameObject nium = PlayerManager.instance.PlayerList[0].gameObject;
        GameObject blumfeldt = PlayerManager.instance.PlayerList[1].gameObject;

        nium.transform.position = TeleportPositions[pos].transform.position;
        // The second player is placed MaximumPlayerDistance along its own right vector from the
        // first. For example, a distance of 3 and a right vector of (1,0,0) put it 3 units further
        // along x.
        blumfeldt.transform.position = TeleportPositions[pos].transform.position + blumfeldt.transform.right * PlayerManager.instance.MaximumPlayerDistance;

        // The actuator's type is chosen by the prefix of its object name: Lever toggles, Pressure
        // sets NeededMass to 0 and Alien deactivates. Other names do nothing.
        if (TeleportActuators[actuator].name.StartsWith("Lever"))
        {
            TeleportActuators[actuator].GetComponent<Lever>().Toggle();
        }
        else if (TeleportActuators[actuator].name.StartsWith("Pressure"))
        {
            TeleportActuators[actuator].GetComponent<PressurePlate>().NeededMass = 0;
        }
        else if (TeleportActuators[actuator].name.StartsWith("Alien"))
        {
            TeleportActuators[actuator].GetComponent<AlienBarrier>().Deactivate();
        }
    }
    private void TeleportToEnd()
    {
        GameObject nium = PlayerManager.instance.PlayerList[0].gameObject;
        GameObject blumfeldt = PlayerManager.instance.PlayerList[1].gameObject;
        // Both players are moved to the FinalCamPosition object, separated by the same
        // right-vector offset as in Teleport.
        GameObject cam = GameObject.Find("FinalCamPosition").gameObject;

        nium.transform.position = cam.transform.position;
        blumfeldt.transform.position = cam.transform.position + blumfeldt.transform.right * PlayerManager.instance.MaximumPlayerDistance;

        // Only the first end actuator's FeedbackCamera is disabled, then every end actuator's
        // Lever is set to activated.
        EndActuators[0].FeedbackCamera.enabled = false;
        
        foreach (Actuator act in EndActuators)
        {
            act.gameObject.GetComponent<Lever>().Activated = true;
        }
    }

    /// <summary>
    /// ENGLISH and any unlisted value give 1; GERMAN gives 2.
    /// </summary>
    private int getLanguageIndex(GameLanguages lang)
    {
        switch (lang)
        {
            case GameLanguages.GERMAN:
                return 2;
            case GameLanguages.ENGLISH:
                return 1;

            default:
                return 1;
        }
    }
}
