using System;

/// <summary>
/// A cell with its value, ordered by x, then y, then z, so a SortedSet of seeds does not depend on
/// the order they were placed in.
/// </summary>
public class Vector3IntComp : IComparable<Vector3IntComp>
{
    public int x, y, z;

    public Vector3IntComp(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public int CompareTo(Vector3IntComp other)
    {
        if (x != other.x)
            return x.CompareTo(other.x);
        if (y != other.y)
            return y.CompareTo(other.y);
        return z.CompareTo(other.z);
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ", " + z + ")";
    }
}
