using System;
using UnityEngine;

/// <summary>
/// One solution step: x,y the cell (centred), z,w its direction (-2, 0 or 2 each).
/// </summary>
public class Vector4Int
{
    public int x, y, z, w;

    public Vector4Int(int x, int y, int z, int w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    /// <summary>
    /// The step to 'to' along the line from1 -> from2.
    /// </summary>
    public static Vector4Int createToAndDirFromTwoFroms(Vector2Int from1, Vector2Int from2, Vector2Int to)
    {
        return new Vector4Int(to.x, to.y, 2 * Math.Sign(from2.x - from1.x), 2 * Math.Sign(from2.y - from1.y));
    }

    /// <summary>
    /// The turn between the directions of two steps in eighths of a full turn: 0 the same way,
    /// 2 a right angle, 4 the opposite way.
    /// </summary>
    public static int complexityDistance(Vector4Int a, Vector4Int b)
    {
        int diff = Math.Abs(octant(a) - octant(b));
        return diff > 4 ? 8 - diff : diff;
    }

    private static int octant(Vector4Int v)
    {
        int o = (int)Math.Round(Math.Atan2(v.w, v.z) / (Math.PI / 4));
        return (o + 8) % 8;
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ", " + z + ", " + w + ")";
    }
}
