/// <summary>
/// https://www.rapidtables.com/convert/color/rgb-to-hsv.html
/// https://www.plus2net.com/javascript_tutorial/hsb-concept.php
/// </summary>
public struct HsvColor
{
    /// <summary>
    /// 0-360
    /// </summary>
    public double H;
    /// <summary>
    /// 0-1
    /// </summary>
    public double S;
    /// <summary>
    /// 0-1
    /// </summary>
    public double V;

    /// <summary>
    /// normalizedH maps H from its 0-360 range to 0-1 by dividing by 360, and the setter scales
    /// back, so H = 180 reads as 0.5 and setting 0.25 stores 90.
    /// </summary>
    public float normalizedH
    {
        get
        {
            return (float) H / 360;
        }
        set
        {
            H = value * 360d;
        }
    }

    /// <summary>
    /// S and V already use the 0-1 range, so their normalized forms only narrow to float on read.
    /// </summary>
    public float normalizedS
    {
        get
        {
            return (float)S;
        }
        set
        {
            S = value;
        }
    }

    public float normalizedV
    {
        get
        {
            return (float)V;
        }
        set
        {
            V = value;
        }
    }

    public HsvColor(double h, double s, double v)
    {
        this.H = h;
        this.S = s;
        this.V = v;
    }


    /// <summary>
    /// For debug
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Each component is printed with two decimals, e.g. {120.00,0.50,1.00}; the decimal
        // separator follows the current culture.
        return "{" + H.ToString("f2") + "," + S.ToString("f2") + "," + V.ToString("f2") + "}";
    }
}
