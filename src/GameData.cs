using System;

/// <summary>
/// Game-wide flags that GameLogic carries from state to state.
/// </summary>
[Serializable]
public class GameData
{
    public bool gamePaused;
}
