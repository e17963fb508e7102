/// <summary>
/// Six touch kinds: click, move, rotate, size, draw, and a default.
/// </summary>
public enum TouchCondition
{
    CLICK,
    MOVE,
    ROTATE,
    SIZE,
    DRAW,
    DEFAULT
}
