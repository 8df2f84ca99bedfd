using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

/// <summary>
/// Small helpers shared by the scripts: config flags, colours, strings, screen coordinates and the
/// settings panels (a label and a TMP_Dropdown).
/// </summary>
public static class MyUtil
{
    public const string COLOR_PICKER_PREFAB = "Prefabs/ColorPicker";

    private static System.Random random = new System.Random();
    private static Stopwatch stopwatch = Stopwatch.StartNew();

    /// <summary>
    /// Bounds of a UI element in screen pixels.
    /// </summary>
    public struct ScreenBounds
    {
        public float minX, maxX, minY, maxY;
    }

    /// <summary>
    /// "true", "yes", "on" and "1" (any case, trimmed) are true; everything else is false.
    /// </summary>
    public static bool BoolValue(string val)
    {
        string v = val == null ? "" : val.Trim().ToLowerInvariant();
        return v == "true" || v == "yes" || v == "on" || v == "1";
    }

    /// <summary>
    /// For logs: "[a, b, c]".
    /// </summary>
    public static string EnumToString(IEnumerable en)
    {
        List<string> parts = new List<string>();
        foreach (object o in en)
        {
            parts.Add(o == null ? "null" : o.ToString());
        }
        return "[" + string.Join(", ", parts) + "]";
    }

    /// <summary>
    /// The complementary colour, fully opaque.
    /// </summary>
    public static Color getOppositeColor(Color c)
    {
        return new Color(1f - c.r, 1f - c.g, 1f - c.b, 1f);
    }

    /// <summary>
    /// Black or white, whichever reads better on c.
    /// </summary>
    public static Color getOppositeBlackWhiteColor(Color c)
    {
        return SpriteWithText.getOppositeColor(c);
    }

    /// <summary>
    /// "#RRGGBB" for TextMesh Pro rich text.
    /// </summary>
    public static string convertColorInStdColorString(Color c)
    {
        return "#" + toHexByte(c.r) + toHexByte(c.g) + toHexByte(c.b);
    }

    private static string toHexByte(float f)
    {
        return ((int)Mathf.Round(Mathf.Clamp01(f) * 255)).ToString("X2");
    }

    /// <summary>
    /// Reads what vector3IntListToString writes: "x,y,z;x,y,z". An empty string gives an empty list.
    /// </summary>
    public static List<Vector3Int> stringToVector3IntList(string s)
    {
        List<Vector3Int> lst = new List<Vector3Int>();
        if (string.IsNullOrEmpty(s))
        {
            return lst;
        }
        foreach (string part in s.Split(';'))
        {
            string[] xyz = part.Split(',');
            lst.Add(new Vector3Int(int.Parse(xyz[0]), int.Parse(xyz[1]), int.Parse(xyz[2])));
        }
        return lst;
    }

    public static string vector3IntListToString(List<Vector3Int> lst)
    {
        List<string> parts = new List<string>();
        foreach (Vector3Int v in lst)
        {
            parts.Add(v.x + "," + v.y + "," + v.z);
        }
        return string.Join(";", parts);
    }

    private static Regex leadingVector2Int = new Regex(@"^\s*\(\s*(-?\d+)\s*,\s*(-?\d+)\s*\)");

    /// <summary>
    /// Reads one leading "(x,y)", as SpriteWithText.getCenteredCoordAsString writes it, and gives
    /// the rest of the string in remainder. On failure ok is false and remainder is the input.
    /// </summary>
    public static Vector2Int stringToVector2Int(string s, out bool ok, out string remainder)
    {
        Match m = s == null ? Match.Empty : leadingVector2Int.Match(s);
        if (!m.Success)
        {
            ok = false;
            remainder = s;
            return Vector2Int.zero;
        }
        ok = true;
        remainder = s.Substring(m.Length);
        return new Vector2Int(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
    }

    /// <summary>
    /// 0 .. n-1
    /// </summary>
    public static int randomIntValue(int n)
    {
        return random.Next(n);
    }

    /// <summary>
    /// Real time in seconds, for measuring how long a request took.
    /// </summary>
    public static double TimeInSec()
    {
        return stopwatch.Elapsed.TotalSeconds;
    }

    /// <summary>
    /// Lower-case hex of the SHA-1 of the UTF-8 bytes.
    /// </summary>
    public static string SHA1(string s)
    {
        byte[] hash = System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(s));
        return Convert.ToHexString(hash).ToLowerInvariant();
    }

    /// <summary>
    /// At least 8 characters with a letter and a digit.
    /// </summary>
    public static bool passwordComplexEnough(string pwd)
    {
        return pwd != null && pwd.Length >= 8 && Regex.IsMatch(pwd, "[A-Za-z]") && Regex.IsMatch(pwd, "[0-9]");
    }

    public static bool checkEmailFormat(string email)
    {
        return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }

    public static Vector3 ScreenPosToWorldPos(Vector3 screenPos)
    {
        return Camera.main.ScreenToWorldPoint(screenPos);
    }

    public static ScreenBounds RectTransformToScreenBounds(RectTransform rt)
    {
        Vector3[] corners = new Vector3[4];
        rt.GetWorldCorners(corners);
        ScreenBounds b = new ScreenBounds();
        b.minX = corners[0].x;
        b.minY = corners[0].y;
        b.maxX = corners[2].x;
        b.maxY = corners[2].y;
        return b;
    }

    /// <summary>
    /// Instantiates the colour picker prefab under the canvas.
    /// </summary>
    public static GameObject loadColorPicker(GameObject canvas, bool active)
    {
        GameObject prefab = Resources.Load(COLOR_PICKER_PREFAB) as GameObject;
        GameObject go = GameObject.Instantiate(prefab, canvas.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A settings panel holds a label (its first TextMeshProUGUI) and a TMP_Dropdown.
    /// </summary>
    public static void InitDropdownPanel(GameObject panel, string label, string[] options, int index)
    {
        panel.GetComponentInChildren<TextMeshProUGUI>(true).text = label;
        TMP_Dropdown dd = panel.GetComponentInChildren<TMP_Dropdown>(true);
        dd.ClearOptions();
        dd.AddOptions(new List<string>(options));
        dd.SetValueWithoutNotify(index);
        dd.RefreshShownValue();
    }

    public static int GetChosenOption(GameObject panel)
    {
        return panel.GetComponentInChildren<TMP_Dropdown>(true).value;
    }
}
