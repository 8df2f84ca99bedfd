/*
 * Manages a Width×Height grid of tiles instantiated from the Resources prefab
 * "Prefabs/SpriteWithText" as children of this transform. Each tile sits at local position (x, y)
 * and is shrunk by the tile gap, leaving a margin between neighbours. setCount must run before
 * createBlock or fillAll, because it allocates the array. Tiles then get this manager and their
 * grid coordinates as the int attributes "x" and "y". A tile reports its coordinates through
 * AddToCleanup when it is recolored away from the base color or given a value, and Cleanup resets
 * those tiles. The class also maps world and viewport points to grid cells.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteBlockManager : MonoBehaviour
{
    /// <summary>
    /// Fraction of a unit left empty between tiles: a tile is scaled to 1 minus the gap, so 0.1
    /// gives 0.9-unit tiles on a 1-unit pitch.
    /// </summary>
    float tileGapX = 0.1f;
    float tileGapY = 0.1f;
    Color baseColor = Color.black;

    int Width = 0, Height = 0;
    /// <summary>
    /// int.MinValue marks an unset center, so getCenter computes it on first use.
    /// </summary>
    int centerX = int.MinValue, centerY = int.MinValue;

    GameObject[,] goArr = null;

    /// <summary>
    /// Coordinates of tiles that Cleanup must reset; AddToCleanup keeps it free of duplicates.
    /// </summary>
    private List<Vector2Int> CleanUpLst = new List<Vector2Int>();

    GameObject SpriteWithTextPrefab;

    public void setBaseColor(Color c)
    {
        baseColor = c;
    }

    public Color getBaseColor()
    {
        return baseColor;
    }

    public int getWidth()
    {
        return Width;
    }

    public int getHeight()
    {
        return Height;
    }

    /// <summary>
    /// The center is computed with integer division and then cached: Width 9 gives 4 and Width 10
    /// also gives 4. A later setCount does not recompute it, and only setCenter replaces it.
    /// </summary>
    public Vector2Int getCenter()
    {
        if (centerX == int.MinValue)
        {
            centerX = (Width - 1) / 2;
        }
        if (centerY == int.MinValue)
        {
            centerY = (Height - 1) / 2;
        }
        return new Vector2Int(centerX, centerY);
    }

    /// <summary>
    /// Non Matrixcoords but world coords
    /// </summary>
    public void setCenter(int argX, int argY)
    {
        centerX = argX;
        centerY = argY;
    }

    public Vector3 getPos()
    {
        return this.transform.position;
    }

    public void AddToCleanup(Vector2Int el)
    {
        // Contains is a linear scan over the list, which prevents double entries.
        if (!CleanUpLst.Contains(el))
        {
            CleanUpLst.Add(el);
        }
    }

    /// <summary>
    /// clear() resets a tile to the base color, which setColor does not report, and removing a
    /// value does not report either. So the list is not changed while it is being enumerated here.
    /// </summary>
    public void Cleanup()
    {
        foreach (Vector2Int p in CleanUpLst)
        {
            get(p.x, p.y).clear();
        }
        CleanUpLst.Clear();
    }

    public Vector3 getLeftLowerCornerWorldCoord()
    {
        var myGO = goArr[0, 0];
        // Subtracts half the tile's world scale from its center. This gives the outer corner when
        // the sprite spans one unit at scale 1. It needs cell (0,0) to exist.
        return myGO.transform.position - (myGO.transform.lossyScale / 2);
    }

    public Vector3 getRightUpperCornerWorldCoord()
    {
        var myGO = goArr[Width - 1, Height - 1];
        return myGO.transform.position + (myGO.transform.lossyScale / 2);
    }

    /// <summary>
    /// The grid is rebuilt only when the size changes. Rebuilding destroys every tile and leaves
    /// empty cells, so createBlock or fillAll must follow. A call with the same size keeps the
    /// existing tiles.
    /// </summary>
    public void setCount(int argW, int argH)
    {
        if (Width != argW || Height != argH)
        {
            Width = argW;
            Height = argH;
            ReCreateObjects();
        }
    }

    public void setPosition(Vector3 pos)
    {
        this.transform.position = pos;
    }

    public void setPosition(float argX, float argY, float argZ)
    {
        this.transform.position = new Vector3(argX, argY, argZ);
    }

    public void setPosition(int argX, int argY)
    {
        // Keeps the current z, so layering against other objects is unchanged.
        this.transform.position = new Vector3(argX, argY, this.transform.position.z);
    }

    public void move(int argX, int argY, int argZ)
    {
        this.transform.position += new Vector3(argX, argY, argZ);
    }

    public void move(int argX, int argY)
    {
        move(argX, argY, 0);
    }

    public float getCommonScaleX()
    {
        return this.transform.localScale.x;
    }

    public float getCommonScaleY()
    {
        return this.transform.localScale.y;
    }

    public void setCommonScale(float argX, float argY)
    {
        // Tiles are children at integer local positions, so this scales their spacing and size
        // together.
        this.transform.localScale = new Vector3(argX, argY, this.transform.localScale.z);
    }

    public void setCommonScale(float arg)
    {
        setCommonScale(arg, arg);
    }

    /// <summary>
    /// Positions come from each tile's stored x/y attributes, so the pitch stays one local unit and
    /// only the tile size shrinks. With gap 0.1, the tile at x = 3 spans 2.55 to 3.45.
    /// </summary>
    private void rescaleReposTiles()
    {
        foreach (GameObject go in goArr)
        {
            if (go != null)
            {
                var swt = go.GetComponent<SpriteWithText>();
                go.transform.localPosition = new Vector3(swt.getIntAttr("x"), swt.getIntAttr("y"), 0);
                go.transform.localScale = new Vector3(1 - tileGapX, 1 - tileGapY, 1);
            }
        }
    }

    public void setColor(Color c)
    {
        foreach (GameObject go in goArr)
        {
            if (go != null)
            {
                go.GetComponent<SpriteWithText>().setColor(c);
            }
        }
    }

    public float getTileGapX()
    {
        return tileGapX;
    }

    public float getTileGapY()
    {
        return tileGapY;
    }

    public Vector2 getTileGap()
    {
        return new Vector2(tileGapX, tileGapY);
    }

    public void setTileGap(float tgX, float tgY)
    {
        // Tiles are repositioned only when a gap value actually changes.
        if (tileGapX != tgX || tileGapY != tgY)
        {
            tileGapX = tgX;
            tileGapY = tgY;
            rescaleReposTiles();
        }
    }

    public void setTileGapX(float tgX)
    {
        setTileGap(tgX, tileGapY);
    }

    public void setTileGapY(float tgY)
    {
        setTileGap(tileGapX, tgY);
    }

    public void DestroyOldObjects()
    {
        if (goArr != null)
        {
            foreach (GameObject go in goArr)
            {
                if (go != null)
                {
                    // Destroy takes effect at the end of the frame, so the tile is deactivated
                    // first to hide it at once.
                    go.SetActive(false);
                    Destroy(go);
                }
            }
            goArr = null;
        }
    }

    public void ReCreateObjects()
    {
        DestroyOldObjects();
        // Every cell starts null until createBlock fills it.
        goArr = new GameObject[Width, Height];
    }

    private GameObject getSpriteWithTextPrefab()
    {
        if (SpriteWithTextPrefab == null)
        {
            // The prefab is loaded once and cached for all later tile creations.
            SpriteWithTextPrefab = Resources.Load("Prefabs/SpriteWithText") as GameObject;
        }
        return SpriteWithTextPrefab;
    }


    /// <summary>
    /// Function is called before Update but after the object has been instantiated.
    /// </summary>
    void Start()
    {
    }

    public void createBlock(int argX, int argY, int argW, int argH)
    {
        // The rectangle is clipped to the grid, so (-2, 0, 5, 1) on a width-10 grid covers x 0 to
        // 2. Existing tiles in range are destroyed and replaced, and new tiles keep the prefab's
        // color rather than the base color.
        for (int x = Mathf.Max(0, argX); x < Mathf.Min(argX + argW, Width); x++)
        {
            for (int y = Mathf.Max(0, argY); y < Mathf.Min(argY + argH, Height); y++)
            {
                if (goArr[x, y] != null)
                {
                    Destroy(goArr[x, y]);
                }
                goArr[x, y] = Instantiate(getSpriteWithTextPrefab(), this.transform);
                var swt = goArr[x, y].GetComponent<SpriteWithText>();
                swt.setManager(this);
                swt.setIntAttr("x", x);
                swt.setIntAttr("y", y);
            }
        }
        // Runs after the manager and x/y attributes are set, because positioning reads those
        // attributes.
        rescaleReposTiles();
    }

    public void createCell(int argX, int argY)
    {
        createBlock(argX, argY, 1, 1);
    }

    public void fillAll()
    {
        createBlock(0, 0, Width, Height);
    }

    /// <summary>
    /// Coordinates outside the grid give null instead of an index error.
    /// </summary>
    public SpriteWithText get(int argX, int argY)
    {
        // support instantiate of out of bounds requests with null
        if (argX < 0 || argX >= Width || argY < 0 || argY >= Height)
        {
            return null;
        }
        return goArr[argX, argY].GetComponent<SpriteWithText>();
    }

    public SpriteWithText get(Vector2Int v)
    {
        return get(v.x, v.y);
    }

    public GameObject getGO(int argX, int argY)
    {
        return goArr[argX, argY];
    }

    /// <summary>
    /// find swt by ws coord (mouse position)
    /// </summary>
    /// <param name="coord">ws coord to find an swt</param>
    /// <param name="delta">difference between the coord and the coord of the swt</param>
    /// <returns></returns>
    public SpriteWithText findSwtByCoord(Vector3 coord, out Vector3 delta)
    {
        // Converts a world point to grid units by removing the manager's position and dividing by
        // its world scale, then rounds to the nearest integer, since tiles are centered on integer
        // positions. Math.Round rounds halves to even: with the manager at the origin and scale 2,
        // the point (5.2, 3) becomes (2.6, 1.5). That yields cell (3, 2) with delta (-0.4, -0.5).
        Vector3 newCoord = coord - transform.position;
        Vector3 scaled = new Vector3(newCoord.x / transform.lossyScale.x, newCoord.y / transform.lossyScale.y, 0);
        int x = (int)System.Math.Round(scaled.x);
        int y = (int)System.Math.Round(scaled.y);

        if (x >= 0 && x < Width && y >= 0 && y < Height)
        {
            delta = new Vector3(scaled.x - x, scaled.y - y, 0);
            GameObject tileGO = getGO(x, y);
            if (tileGO != null)
            {
                return tileGO.GetComponent<SpriteWithText>();
            }
        }
        // Points outside the grid or over an empty cell yield null and a zero delta.
        delta = Vector3.zero;
        return null;
    }

    public void setBorderColor(int borderSize, Color c)
    {
        // Fills the bottom and top borderSize rows across the full width. The column loop then
        // covers only the rows between them, so corners are colored once. With borderSize 1 on a
        // 5×4 grid, rows y = 0 and y = 3 are colored, then columns x = 0 and x = 4 for y = 1 and
        // 2. Every touched cell must already hold a tile.
        for (var x = 0; x < Width; x++)
        {
            for (var i = 0; i < borderSize; i++)
            {
                goArr[x, i].GetComponent<SpriteWithText>().setColor(c);
                goArr[x, Height - 1 - i].GetComponent<SpriteWithText>().setColor(c);
            }
        }
        for (var y = borderSize; y < Height - borderSize; y++)
        {
            for (var i = 0; i < borderSize; i++)
            {
                goArr[i, y].GetComponent<SpriteWithText>().setColor(c);
                goArr[Width - 1 - i, y].GetComponent<SpriteWithText>().setColor(c);
            }
        }
    }

    public SpriteWithText setValueAndColor(int x, int y, int val, Color c)
    {
        SpriteWithText swt = get(x, y);
        // An out-of-range position returns null and changes nothing.
        if (swt != null)
        {
            swt.setValue(val).setColor(c);
        }
        return swt;
    }

    /// <summary>
    /// Set Values And Color From Pos
    /// </summary>
    /// Note: The 3rd Interger within each Vector3Int is 'val'
    /// <param name="startX"></param>
    /// <param name="startY"></param>
    /// <param name="posValLst"></param>
    /// <param name="c"></param>
    public void setValuesAndColorFromPos(int startX, int startY, List<Vector3Int> posValLst, Color c)
    {
        // Each entry's z is the value, and x/y are offsets from the start. Entries that land
        // outside the grid are skipped by get.
        foreach (Vector3Int p in posValLst)
        {
            setValueAndColor(p.x + startX, p.y + startY, p.z, c);
        }
    }

    /// <summary>
    /// Set Values And Color From Screen Part
    /// </summary>
    /// Note: The 3rd Interger within each Vector3Int is 'val'
    /// <param name="startPartX">0 LEFT, 0.5f MIDDLE, 1.0f RIGHT</param>
    /// <param name="startPartY">0 BOTTOM, 0.5f MIDDLE, 1.0f TOP</param>
    /// <param name="posValLst"></param>
    /// <param name="c"></param>
    /// <returns></returns>
    public Vector2Int setValuesAndColorFromScreenPart(float startPartX, float startPartY, List<Vector3Int> posValLst, Color c)
    {
        Vector2Int start = findSwtCoordOfViewPortPoint(startPartX, startPartY);
        setValuesAndColorFromPos(start.x, start.y, posValLst, c);
        return start;
    }

    public Vector2Int findSwtCoordOfViewPortPoint(float partOfScreenX, float partOfScreenY)
    {
        // Uses the centers of the two corner tiles projected through Camera.main. The viewport
        // span between them is divided by Width-1 and Height-1 to get the viewport size of one
        // tile. Adding 0.5 before truncating rounds to the nearest cell. Example: corner centers
        // at viewport x 0.1 and 0.9 with Width 9 give 0.1 per tile, so partX 0.5 gives 4.5, which
        // becomes 4. The result is not clamped to the grid.
        Vector3 lowerLeftCornerWsCoord = get(0, 0).transform.position;
        Vector3 upperRightCornerWsCoord = get(Width - 1, Height - 1).transform.position;
        Vector3 lowerLeftCornerVpCoord = Camera.main.WorldToViewportPoint(lowerLeftCornerWsCoord);
        Vector3 upperRightCornerVpCoord = Camera.main.WorldToViewportPoint(upperRightCornerWsCoord);

        Vector2 partPerSize = new Vector2((upperRightCornerVpCoord.x - lowerLeftCornerVpCoord.x) / (Width - 1),
                                          (upperRightCornerVpCoord.y - lowerLeftCornerVpCoord.y) / (Height - 1));
        int x = (int)((partOfScreenX - lowerLeftCornerVpCoord.x) / partPerSize.x + 0.5f);
        int y = (int)((partOfScreenY - lowerLeftCornerVpCoord.y) / partPerSize.y + 0.5f);

        return new Vector2Int(x, y);
    }

    public void setActive(bool argActive)
    {
        this.gameObject.SetActive(argActive);
    }
}
