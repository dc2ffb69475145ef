/*
 * Declares button bit flags for a motion controller. Each flag's bit comes from its place in the
 * internal lineup enum, so any set of pressed buttons fits in one uint.
 */
using UnityEngine;
using System;

internal enum MoveButtonLineup
{
    Square,
    Triangle,
    Circle,
    Cross,
    Move,
    Start,
    Select,
    T,
    Total
}

[Flags]
public enum MoveButton : uint
{
    None = 0,
    Square = (1u << (int)MoveButtonLineup.Square),
    Triangle = (1u << (int)MoveButtonLineup.Triangle),
    Circle = (1u << (int)MoveButtonLineup.Circle),
    Cross = (1u << (int)MoveButtonLineup.Cross),
    Move = (1u << (int)MoveButtonLineup.Move),
    Start = (1u << (int)MoveButtonLineup.Start),
    Select = (1u << (int)MoveButtonLineup.Select),
    T = (1u << (int)MoveButtonLineup.T),
    /// <summary>
    /// Total is 8, so All is (1 &lt;&lt; 8) - 1 = 255, with every lineup bit set.
    /// </summary>
    All = (1u << (int)MoveButtonLineup.Total) - 1,
}
