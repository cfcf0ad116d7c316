
/// <summary>
/// Keys of MusicManager.MusicLoops.
/// </summary>
public enum musicEnum
{
    MENU,
    LEVEL1
}
