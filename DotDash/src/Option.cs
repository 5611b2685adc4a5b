namespace DotDash
{
    /// <summary>
    /// Enumeration for the game options
    /// </summary>
    public enum Option
    {
        MUSIC,
        SOUND_EFFECTS,
        CONTROLS,
        EXIT
    }
}
