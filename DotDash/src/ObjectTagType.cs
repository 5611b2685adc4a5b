namespace DotDash
{
    /// <summary>
    /// Tag type enumeration
    /// </summary>
    public enum ObjectTagType
    {
        PLAYER,
        ENEMY,
        PASSABLE,
        NON_PASSABLE,
        MOVEMENT_NOT_AFFECTED
    }
}
