/*
 * Declares navigation-controller button bit flags. Each bit position follows the internal lineup
 * order, so a combination of held buttons fits in one uint.
 */
using System;

internal enum NavButtonLineup
{
    Left,
    Up,
    Right,
    Down,
    Circle,
    Cross,
    L1,
    L2,
    L3,
    Total
}

[Flags]
public enum NavButton : uint
{
    None = 0,
    Left = (1u << (int)NavButtonLineup.Left),
    Up = (1u << (int)NavButtonLineup.Up),
    Right = (1u << (int)NavButtonLineup.Right),
    Down = (1u << (int)NavButtonLineup.Down),
    Circle = (1u << (int)NavButtonLineup.Circle),
    Cross = (1u << (int)NavButtonLineup.Cross),
    L1 = (1u << (int)NavButtonLineup.L1),
    L2 = (1u << (int)NavButtonLineup.L2),
    L3 = (1u << (int)NavButtonLineup.L3),
    /// <summary>
    /// Total is 9, so All is (1 &lt;&lt; 9) - 1 = 511, with all nine bits set.
    /// </summary>
    All = (1u << (int)NavButtonLineup.Total) - 1,
}
