/// <summary>
/// Nine wire colours, each a distinct enum value starting from zero.
/// </summary>
public enum WireType
{
    RED,
    GREEN,
    BLUE,
    YELLOW,
    ORANGE,
    PURPLE,
    BLACK,
    WHITE,
    PINK
}
