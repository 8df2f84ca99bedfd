// Stand-in for Unity's 2D parts (not the real engine): Sprite, SpriteRenderer, ScriptableObject, Grid and
// UnityEngine.Tilemaps - only what the game's scripts call. Nothing is drawn; the state is kept.
using System;
using System.Collections.Generic;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        // Stand-in only (Unity has no public constructor): a blank sprite with a name, for missing art.
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        private Color m_Color = Color.white;
        private Sprite m_Sprite;
        public Color color { get => m_Color; set => m_Color = value; }
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    // Rectangular grid, no rotation; cell (0,0,0) starts at the grid's position.
    public class Grid : Behaviour
    {
        public Vector3 cellSize = new Vector3(1, 1, 0); // as in Unity: cells have no depth

        public Vector3Int WorldToCell(Vector3 world)
        {
            Vector3 d = world - transform.position;
            return new Vector3Int(Mathf.FloorToInt(d.x / cellSize.x), Mathf.FloorToInt(d.y / cellSize.y),
                                  cellSize.z == 0 ? 0 : Mathf.FloorToInt(d.z / cellSize.z));
        }
        public Vector3 CellToWorld(Vector3Int cell) =>
            transform.position + new Vector3(cell.x * cellSize.x, cell.y * cellSize.y, cell.z * cellSize.z);
        public Vector3 GetCellCenterWorld(Vector3Int cell) =>
            CellToWorld(cell) + new Vector3(cellSize.x / 2f, cellSize.y / 2f, 0);
    }
}

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject { }

    public class Tile : TileBase
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // Lives on a child of a Grid, whose position and cell size it uses.
    public sealed class Tilemap : Behaviour
    {
        private Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public Grid layoutGrid => GetComponentInParent<Grid>(true);

        public TileBase GetTile(Vector3Int position) => tiles.TryGetValue(position, out var t) && t != null ? t : null;
        public T GetTile<T>(Vector3Int position) where T : TileBase => GetTile(position) as T;
        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) tiles.Remove(position); else tiles[position] = tile;
        }
        public Sprite GetSprite(Vector3Int position) => (GetTile(position) as Tile)?.sprite;

        public Vector3Int WorldToCell(Vector3 world) => layoutGrid != null ? layoutGrid.WorldToCell(world) : Vector3Int.FloorToInt(world - transform.position);
        public Vector3 GetCellCenterWorld(Vector3Int cell) =>
            layoutGrid != null ? layoutGrid.GetCellCenterWorld(cell) : transform.position + (Vector3)cell + new Vector3(0.5f, 0.5f, 0);

        // Stand-in only: every non-empty cell and its tile (sorted by y, then x), for the player's `show`.
        public IEnumerable<KeyValuePair<Vector3Int, TileBase>> GetAllTilesForStandIn()
        {
            var l = new List<KeyValuePair<Vector3Int, TileBase>>();
            foreach (var kv in tiles) if (kv.Value != null) l.Add(kv);
            l.Sort((a, b) => a.Key.y != b.Key.y ? a.Key.y.CompareTo(b.Key.y) : a.Key.x != b.Key.x ? a.Key.x.CompareTo(b.Key.x) : a.Key.z.CompareTo(b.Key.z));
            return l;
        }
    }
}
