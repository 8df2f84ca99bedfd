/*
 * Holds an integer pair that sorts by x, then by y; MyJsonUtil writes it as [x,y].
 */
using System;

/// <summary>
/// A cell ordered by x, then y.
/// </summary>
public class Vector2IntComp : IComparable<Vector2IntComp>
{
    public int x, y;

    public Vector2IntComp(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// (1,5) sorts before (2,0), and (2,0) before (2,3).
    /// </summary>
    public int CompareTo(Vector2IntComp other)
    {
        if (x != other.x)
            return x.CompareTo(other.x);
        return y.CompareTo(other.y);
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }
}
