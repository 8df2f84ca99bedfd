/*
 * Handles left-mouse input over two tile grids: a play field and a strip of number tiles to pick
 * from. A press records the grid cell under the pointer, testing the choose-number grid first so
 * it wins where the two overlap. Holding the button then either drags a sprite copy of the picked
 * tile or shifts a grid by whole cells. Release copies the picked tile into the play field cell
 * under the pointer if that cell already holds a tile. The click flags and down coordinates carry
 * state from frame to frame, so a press must come before hold and release make sense.
 */
using Assets.Scripts.UserManagement;
using UnityEngine;
using UnityEngine.Tilemaps;

public class GameController : MonoBehaviour
{
    public int fldH;
    public int fldW;

    public Grid playFieldGrid;
    public Grid chooseNumberGrid;

    private Tilemap playFieldTm;
    private Tilemap chooseNumberTm;

    public GameObject draggingSpriteGO;
    private SpriteRenderer draggingSpriteRenderer;

    private bool playFieldWasClicked = false;
    private bool chooseNumberWasClicked = false;
    private bool stateIsDragging = false;

    /// <summary>
    /// The int.MaxValue coordinates mark that no press has been recorded yet; the first mouse down
    /// overwrites them.
    /// </summary>
    private Vector3Int playFieldDownCoord = new Vector3Int(int.MaxValue, int.MaxValue, int.MaxValue);
    private Vector3Int chooseNumberDownCoord = new Vector3Int(int.MaxValue, int.MaxValue, int.MaxValue);

    // Start is called before the first frame update
    void Start()
    {
        playFieldTm = playFieldGrid.GetComponentInChildren<Tilemap>();
        chooseNumberTm = chooseNumberGrid.GetComponentInChildren<Tilemap>();
        draggingSpriteRenderer = draggingSpriteGO.GetComponent<SpriteRenderer>();
        // Tints the drag sprite (full red, half green and blue) so the dragged copy stands apart
        // from the tiles.
        draggingSpriteRenderer.color = new Color(1.0f, 0.5f, 0.5f);
        draggingSpriteGO.SetActive(false);
    }

    private bool PlayFieldActiveCell(Vector3Int gridCoord)
    {
        // A cell counts as active only if a tile is placed there; empty cells return null.
        return playFieldTm.GetTile(gridCoord) != null;
    }

    private bool ChooseNumberActiveCell(Vector3Int gridCoord)
    {
        return chooseNumberTm.GetTile(gridCoord) != null;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            chooseNumberDownCoord = chooseNumberGrid.WorldToCell(worldPoint);
            chooseNumberWasClicked = ChooseNumberActiveCell(chooseNumberDownCoord);
            // The play field is only tested when the press missed the number strip, so one press
            // never arms both grids.
            if (!chooseNumberWasClicked)
            {
                playFieldDownCoord = playFieldGrid.WorldToCell(worldPoint);
                playFieldWasClicked = PlayFieldActiveCell(playFieldDownCoord);
            }
            else
                playFieldWasClicked = false;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            if(chooseNumberWasClicked)
            {
                Vector3Int upGrid = playFieldGrid.WorldToCell(worldPoint);
                if(PlayFieldActiveCell(upGrid))
                {
                    // Takes the tile from the cell where the press started, not where it ended; a
                    // release outside an occupied play field cell changes nothing.
                    playFieldTm.SetTile(upGrid, chooseNumberTm.GetTile(chooseNumberDownCoord));
                }
            }

            // This reset runs on every release, whether or not a tile was dropped, so the next
            // press starts from a clean state.
            stateIsDragging = false;

            draggingSpriteGO.SetActive(false);

            chooseNumberWasClicked = false;
            playFieldWasClicked = false;
        }
        else if (Input.GetMouseButton(0))
        {
            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            if (chooseNumberWasClicked)
            {
                Vector3Int gridPoint = chooseNumberGrid.WorldToCell(worldPoint);
                if (!stateIsDragging)
                {

                    // Dragging starts only when the pointer's row is above -(fldH / 2) - 2, with
                    // integer division. For example, fldH 10 gives -7, so row -6 and higher starts
                    // a drag, while lower rows scroll the strip instead.
                    if (gridPoint.y > -(fldH / 2) - 2)
                    {
                        draggingSpriteGO.SetActive(true);
                        draggingSpriteRenderer.sprite = chooseNumberTm.GetSprite(chooseNumberDownCoord);
                        draggingSpriteGO.transform.position = new Vector3(worldPoint.x, worldPoint.y, -2.0f);
                        stateIsDragging = true;
                    }
                    else if (gridPoint != chooseNumberDownCoord)
                    {
                        if (ChooseNumberActiveCell(gridPoint))
                            ChooseNumberTranslate(chooseNumberDownCoord, gridPoint);
                    }
                }
                else
                {
                    // Once dragging, the sprite just follows the pointer's world x and y each
                    // frame until release.
                    draggingSpriteGO.transform.position = new Vector3(worldPoint.x, worldPoint.y, -1);
                }
            }
            else if (playFieldWasClicked)
            {
                Vector3Int gridPoint = playFieldGrid.WorldToCell(worldPoint);

                // The play field is shifted the same way while the press that started on it is
                // held.
                if (gridPoint != playFieldDownCoord)
                {
                    if (PlayFieldActiveCell(gridPoint))
                        PlayFieldTranslate(playFieldDownCoord, gridPoint);
                }
            }
        }
    }

    void PlayFieldTranslate(Vector3Int fromCoord, Vector3Int toCoord)
    {
        Debug.Log("PlayFieldTranslate: from " + fromCoord + " to " + toCoord);
        // The Vector3Int cell difference is applied as a distance of the grid's transform.
        playFieldGrid.transform.Translate(toCoord - fromCoord);
    }

    void ChooseNumberTranslate(Vector3Int fromCoord, Vector3Int toCoord)
    {
        Debug.Log("ChooseNumberTranslate: from " + fromCoord + " to " + toCoord);
        chooseNumberGrid.transform.Translate(toCoord - fromCoord);

    }
}
