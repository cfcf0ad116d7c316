using UnityEngine;

/// <summary>
/// Sends an idle game back to the menu: once the controls have been idle for Timeout seconds and
/// the reset is not Blocked, it changes to QuitState.
/// </summary>
public class ExhibitionReset : MonoBehaviour
{
    public static ExhibitionReset Instance;

    public bool Blocked;
    public float Timeout = 120f;

    private float idleTime;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ResetTime()
    {
        idleTime = 0f;
    }

    void Update()
    {
        if (Instance != this || InputManager.instance == null || InputManager.instance.Controls == null)
            return;

        if (InputManager.instance.Controls.isIdle())
        {
            idleTime += Time.deltaTime;
        }
        else
        {
            idleTime = 0f;
        }

        if (idleTime > Timeout && !Blocked)
        {
            ResetTime();
            Metrics.Instance.Write("Idle timeout reached");
            GameLogic.game.changeState(new QuitState());
        }
    }
}
