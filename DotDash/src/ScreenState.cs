namespace DotDash
{
    /// <summary>
    /// Enumeration for the state of the screens
    /// </summary>
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }
}
