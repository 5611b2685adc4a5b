namespace DotDash
{
    /// <summary>
    /// GameColour enumeration
    /// </summary>
    public enum GameColour
    {
        WHITE,
        RED,
        GREEN,
        BLUE,
        YELLOW,
        BLACK
    }
}
