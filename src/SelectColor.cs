/// <summary>
/// Names five colors numbered from 1, so 0 has no name.
/// </summary>
public enum SelectColor
{
    Red = 1,
    Green = 2,
    Blue = 3,
    White = 4,
    Black = 5,
}
