/*
 * A single grid tile: a sprite whose color is set together with a text label, plus lazily created
 * string, int and float attribute maps keyed by the KEY_ constants. The int map holds the tile's
 * grid coordinates "x" and "y" and its displayed value, and NULL_VALUE stands for an absent int or
 * float. Setting a non-base color or a value reports the coordinates to the owning
 * SpriteBlockManager, whose Cleanup later calls clear() to restore the base color and drop
 * everything except the coordinates. Tiles order by x, then y.
 */
using System.Collections.Generic;

using UnityEngine;

using TMPro;

/// <summary>
/// SpriteWithText.cs - Controls a sprite which has X/Y coordinates, value and generic attributes
/// </summary>
public class SpriteWithText : MonoBehaviour, System.IComparable
{

    public const bool NEGATIVE_VALUE_AS_UNDERSCORE = false;

    /// <summary>
    /// This value also marks "absent", so storing int.MinValue as a real attribute makes
    /// containsIntAttr report it missing.
    /// </summary>
    public const int NULL_VALUE = int.MinValue;

    /// <summary>
    /// Must be assigned before any text or color call, because getMyTmpr reads its TextMeshPro.
    /// </summary>
    public GameObject myTextGO;

    public static Color getOppositeColor(Color c)
    {
        // A background whose RGB sum exceeds 1.5, half the maximum, gets black text, and a darker
        // one gets white text. Yellow (1,1,0) sums to 2 and gets black; blue sums to 1 and gets
        // white. Alpha is ignored.
        if (c.r + c.g + c.b > 1.50f)
        {
            return Color.black;
        }
        return Color.white;
    }

    private TextMeshPro myTmpr = null;
    private SpriteRenderer myRenderer = null;
    private Dictionary<string, string> strAttrMap;
    public const string KEY_READONLY = "readonly";
    public const string KEY_COND_READONLY = "cond_readonly";
    public const string KEY_X = "x";
    public const string KEY_Y = "y";
    public const string KEY_VALUE = "value";
    public const string KEY_TARGET = "target";
    public const string KEY_CONFLICT = "conflict";
    public const string KEY_NEGATIV = "negativ";
    public const string KEY_CERTAIN_VALUE = "certain_value";
    public const string KEY_SEED = "seed";
    public const string KEY_SOURCE = "source";
    public const string KEY_ORDER = "order";
    public const string KEY_SOLUTION = "solution";
    public const string KEY_AVG_CURVATURE = "avg_curvature";
    private Dictionary<string, int> intAttrMap;
    private Dictionary<string, float> floatAttrMap;
    private SpriteBlockManager manager;
    public void setManager(SpriteBlockManager sbm)
    {
        manager = sbm;
    }
    public SpriteBlockManager getManager()
    {
        return manager;
    }

    private TextMeshPro getMyTmpr()
    {
        if (myTmpr == null)
        {
            myTmpr = myTextGO.GetComponent<TextMeshPro>();
            // Rich text is enabled so markup tags in labels are rendered.
            myTmpr.richText = true;
        }
        return myTmpr;
    }

    private SpriteRenderer getMyRenderer()
    {
        if (myRenderer == null)
        {
            myRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        }
        return myRenderer;
    }

    public SpriteWithText setText(string txt)
    {
        getMyTmpr().text = txt;
        return this;
    }

    public string getText()
    {
        return getMyTmpr().text;
    }

    public SpriteWithText setColor(Color c)
    {
        getMyRenderer().color = c;
        getMyTmpr().color = getOppositeColor(c);
        // Only colors that differ from the manager's base color register the tile, compared by
        // exact component equality. The coordinates come from the x/y attributes, which
        // createBlock sets.
        if (manager != null && !c.Equals(manager.getBaseColor()))
        {
            manager.AddToCleanup(new Vector2Int(getIntAttr(KEY_X), getIntAttr(KEY_Y)));
        }
        return this;
    }

    public Color getColor()
    {
        return getMyRenderer().color;
    }

    private Dictionary<string, string> getStrAttrMap()
    {
        if (strAttrMap == null)
        {
            strAttrMap = new Dictionary<string, string>();
        }
        return strAttrMap;
    }

    public SpriteWithText setStrAttr(string key, string val)
    {
        Dictionary<string, string> map = getStrAttrMap();
        // Removing first lets Add replace any existing entry for the key.
        if (map.ContainsKey(key))
        {
            map.Remove(key);
        }
        map.Add(key, val);
        return this;
    }

    public string getStrAttr(string key)
    {
        string val;
        if (getStrAttrMap().TryGetValue(key, out val) == false)
        {
            val = null;
        }
        return val;
    }

    public bool containsStrAttr(string key)
    {
        // An entry holding "" counts as absent, but a stored null counts as present, since
        // "".Equals(null) is false.
        return getStrAttrMap().ContainsKey(key) && !"".Equals(getStrAttr(key));
    }

    public SpriteWithText removeStrAttr(string key)
    {
        Dictionary<string, string> map = getStrAttrMap();
        if (map.ContainsKey(key))
        {
            map.Remove(key);
        }
        return this;
    }

    private Dictionary<string, float> getFloatAttrMap()
    {
        if (floatAttrMap == null)
        {
            floatAttrMap = new Dictionary<string, float>();
        }
        return floatAttrMap;
    }

    public SpriteWithText setFloatAttr(string key, float val)
    {
        Dictionary<string, float> map = getFloatAttrMap();
        if (map.ContainsKey(key))
        {
            map.Remove(key);
        }
        map.Add(key, val);
        return this;
    }

    public float getFloatAttr(string key)
    {
        float val;
        if (getFloatAttrMap().TryGetValue(key, out val) == false)
        {
            // A missing key returns NULL_VALUE as a float, -2147483648. containsFloatAttr checks
            // the key itself instead.
            val = NULL_VALUE;
        }
        return val;
    }

    public bool containsFloatAttr(string key)
    {
        return getFloatAttrMap().ContainsKey(key);
    }

    public SpriteWithText removeFloatAttr(string key)
    {
        Dictionary<string, float> map = getFloatAttrMap();
        if (map.ContainsKey(key))
        {
            map.Remove(key);
        }
        return this;
    }

    public SpriteWithText clearFloatAttr()
    {
        getFloatAttrMap().Clear();
        return this;
    }

    private Dictionary<string, int> getIntAttrMap()
    {
        if (intAttrMap == null)
        {
            intAttrMap = new Dictionary<string, int>();
        }
        return intAttrMap;
    }

    public SpriteWithText setIntAttr(string key, int val)
    {
        Dictionary<string, int> map = getIntAttrMap();
        if (map.ContainsKey(key))
        {
            map.Remove(key);
        }
        map.Add(key, val);
        return this;
    }

    public int getIntAttr(string key)
    {
        int val;
        if (getIntAttrMap().TryGetValue(key, out val) == false)
        {
            val = NULL_VALUE;
        }
        return val;
    }

    public bool containsIntAttr(string key)
    {
        // Tests the stored value rather than the key, so a key holding NULL_VALUE is reported
        // absent.
        return !(getIntAttr(key) == NULL_VALUE);
    }

    public SpriteWithText removeIntAttr(string key)
    {
        Dictionary<string, int> map = getIntAttrMap();
        if (map.ContainsKey(key))
        {
            map.Remove(key);
        }
        return this;
    }

    public SpriteWithText clearIntAttr()
    {
        // x and y survive the clear, so the tile stays addressable by its manager and keeps its
        // place in CompareTo.
        var x = getIntAttr(KEY_X);
        var y = getIntAttr(KEY_Y);
        getIntAttrMap().Clear();
        if (x != NULL_VALUE)
        {
            setIntAttr(KEY_X, x);
        }
        if (y != NULL_VALUE)
        {
            setIntAttr(KEY_Y, y);
        }
        return this;
    }

    public SpriteWithText clearStrAttr()
    {
        getStrAttrMap().Clear();
        return this;
    }

    public SpriteWithText clear()
    {
        if (manager != null)
        {
            // Resetting to the base color does not register the tile again, because setColor
            // reports only non-base colors.
            setColor(manager.getBaseColor());
        }
        return removeValue().clearFloatAttr().clearIntAttr().clearStrAttr();
    }

    public int getValue()
    {
        return getIntAttr(KEY_VALUE);
    }
    public int getX() { return getIntAttr(KEY_X); }
    public int getY() { return getIntAttr(KEY_Y); }

    public SpriteWithText setValue(int value)
    {
        // NULL_VALUE is treated as a request to remove the value.
        if (value == NULL_VALUE)
        {
            return removeValue();
        }
        // The label is the plain decimal form, so -3 shows "-3".
        string txt = "" + value;
        if (manager != null)
        {
            // The tile is registered even if its color stays at the base color, so Cleanup also
            // clears value-only tiles.
            manager.AddToCleanup(new Vector2Int(getIntAttr(KEY_X), getIntAttr(KEY_Y)));
        }
        return setIntAttr(KEY_VALUE, value).setText(txt);
    }

    public SpriteWithText removeValue()
    {
        return removeIntAttr(KEY_VALUE).setText(string.Empty);
    }

    public bool hasValue()
    {
        return !(getValue() == NULL_VALUE);
    }

    public override string ToString()
    {
        // Produces strings such as "swt(2;5->7.RO)". Tag suffixes appear only for int attributes
        // that are present.
        return "swt("
        + getIntAttr(KEY_X) + ";" + getIntAttr(KEY_Y)
        + (getValue() == NULL_VALUE ? "" : ("->" + getValue()))
        + (containsIntAttr(KEY_CERTAIN_VALUE) ? (".CERTVAL:" + getIntAttr(KEY_CERTAIN_VALUE)) : "")
        + (containsIntAttr(KEY_READONLY) ? ".RO" : "")
        + (containsIntAttr(KEY_CONFLICT) ? ".CFL" : "")
        + (containsIntAttr(KEY_NEGATIV) ? ".NEG" : "")
        + ")";
    }


    public string getCenteredCoordAsString(Vector2Int center)
    {
        // Coordinates are given relative to the center: x = 6, y = 2 with center (4,4) gives
        // "(2,-2)".
        return "(" + (getIntAttr(KEY_X) - center.x) + "," + (getIntAttr(KEY_Y) - center.y) + ")";
    }

    public Vector2Int getCenteredCoord(Vector2Int center)
    {
        return new Vector2Int(getIntAttr(KEY_X) - center.x, getIntAttr(KEY_Y) - center.y);
    }

    /// <summary>
    /// Compares sprites in terms of their coordinates (x/y)
    /// SWTs with lower coords get first, SWTs with higher coords get last
    /// </summary>
    public int CompareTo(object obj)
    {

        // Null or a foreign type makes this tile compare greater, so such objects sort before
        // tiles.
        if (obj == null) return 1;

        if (obj.GetType() != this.GetType()) return 1;

        SpriteWithText otherSwt = (SpriteWithText)obj;
        int myX = getIntAttr(KEY_X);
        int myY = getIntAttr(KEY_Y);
        int otherX = otherSwt.getIntAttr(KEY_X);
        int otherY = otherSwt.getIntAttr(KEY_Y);
        // Orders by column first, then row, so (1,9) sorts before (2,0).
        if (myX < otherX)
        {
            return -1;
        }
        if (myX > otherX)
        {
            return +1;
        }
        if (myY < otherY)
        {
            return -1;
        }
        if (myY > otherY)
        {
            return +1;
        }
        return 0;
    }
}
