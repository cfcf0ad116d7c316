
/// <summary>
/// What a menu button does when it is pressed.
/// </summary>
public enum UIMenuAction
{
    START,
    SETTINGS,
    CREDITS,
    QUIT
}
