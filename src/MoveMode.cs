/// <summary>
/// Two plain enum values: click mode and draw mode.
/// </summary>
public enum MoveMode
{
    CLICKMODE,
    DRAWMODE
}
