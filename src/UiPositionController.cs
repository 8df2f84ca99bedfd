/*
 * Lets the user drag this UI panel up and down with the left mouse button, keeping its top and
 * bottom elements about 10 pixels inside the screen. Start stacks the direct children vertically,
 * sets up a hidden color picker and records which children are dropdowns. Update reads drag input
 * each frame but ignores it while a dropdown is open or while saveResetAndLockPosition has locked
 * the panel, until restoreAndUnlockPosition unlocks it.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class UiPositionController : MonoBehaviour
{
    private UnityEngine.Vector3 myPositionBackup;
    public GameObject highestElementGO;
    public GameObject lowestElementGO;
    private bool positionLocked;
    public const float MOUSE_TO_SCREEN_MOVING_FACTOR = 1.5f;
    private GameObject colorPickerGO;

    private Vector3 MaxScreenYPosVector; //positive y-Value
    private Vector3 MinScreenYPosVector; //zero y-Value

    /**
     * saves the Transform components of dropdowns
     */
    private System.Collections.Generic.List<UnityEngine.Transform> myDropDownTRLst;

    private Vector3 downMouseScrCoord;
    private Vector3 myCanvasPosWhenMouseDown;
    private float highestBorderScrYPosWhenMouseDown;
    private float lowestBorderScrYPosWhenMouseDown;

    /// <summary>
    /// The color picker is created in Start rather than by this object, so it is destroyed
    /// explicitly here.
    /// </summary>
    public void OnDestroy()
    {
        Destroy(colorPickerGO);
        colorPickerGO = null;
    }

    /**
     * must be called before oneDropdownIsOpen
     */
    private void InitMyDropdownListForMoveBlocking()
    {
        myDropDownTRLst = new List<Transform>();

        TMP_Dropdown[] tmpDropDownLst = this.gameObject.GetComponentsInChildren<TMP_Dropdown>();

        foreach (TMP_Dropdown dd in tmpDropDownLst)
        {
            myDropDownTRLst.Add(dd.gameObject.transform);
        }
    }

    private bool oneDropdownIsOpen()
    {
        foreach (Transform child in myDropDownTRLst)
        {
            if (child.childCount > 3)
            {
                //this is only when the dropdown is open
                return true;
            }
        }
        return false;
    }

    // Start is called before the first frame update
    void Start()
    {
        this.positionLocked = false;
        colorPickerGO = MyUtil.loadColorPicker(GameObject.Find("Canvas"), false);
        RectTransform colorPickerRecTran = colorPickerGO.GetComponent<RectTransform>();
        colorPickerRecTran.anchorMax = new Vector2(0.65f, 0.5f);
        colorPickerRecTran.anchorMin = new Vector2(0.35f, 0.5f);
        colorPickerRecTran.pivot = new Vector2(0.5f, 0.5f);
        colorPickerGO.SetActive(false);


        //set positions under each other
        //the gameobject of the compnent attached in the (i+1)th place will be positioned AFTER the i-th place

        int lowestYPosition = 0;

        // Each direct child is placed where the previous one ended; for heights 40 and 30 the
        // children get y = 0 and y = -40.
        foreach (RectTransform t in this.gameObject.GetComponent<RectTransform>())
        {
            t.anchoredPosition = new Vector2(0, lowestYPosition);
            lowestYPosition -= (int)t.sizeDelta.y;
        }

        // The screen size is read once here, so the drag limits in Update do not follow later
        // changes to the screen size.
        MaxScreenYPosVector = new Vector3(Screen.width / 2, Screen.height, 0f);
        MinScreenYPosVector = new Vector3(Screen.width / 2, 0, 0f);

        InitMyDropdownListForMoveBlocking();
    }

    public GameObject getColorPickerGO()
    {
        return colorPickerGO;
    }

    // Update is called once per frame
    void Update()
    {
        if (!positionLocked && !oneDropdownIsOpen())
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Mouse position, panel position and border positions are stored at the press, so
                // each drag frame is computed from the press point rather than added to the last
                // frame.
                downMouseScrCoord = Input.mousePosition;
                myCanvasPosWhenMouseDown = this.transform.position;
                highestBorderScrYPosWhenMouseDown = MyUtil.RectTransformToScreenBounds(highestElementGO.transform as RectTransform).maxY;
                lowestBorderScrYPosWhenMouseDown = MyUtil.RectTransformToScreenBounds(lowestElementGO.transform as RectTransform).minY;
            }
            else if(Input.GetMouseButton(0))
            {
                Vector3 nowMouseScrCoord = Input.mousePosition;
                Vector3 nowDeltaMouseScrCoords = new Vector3(0, nowMouseScrCoord.y - downMouseScrCoord.y, 0);
                // The clamp limits the move to the range [Screen.height - 10 - top, 10 - bottom];
                // with height 800, top 1000 and bottom -300 that is [-210, 310], so a 100 pixel
                // upward drag moves the panel 150. If the two limits cross, Min wins.
                float deltaMoveDist = Mathf.Max(MOUSE_TO_SCREEN_MOVING_FACTOR * nowDeltaMouseScrCoords.y, MaxScreenYPosVector.y - 10 - highestBorderScrYPosWhenMouseDown);
                deltaMoveDist = Mathf.Min(deltaMoveDist, MinScreenYPosVector.y + 10 - lowestBorderScrYPosWhenMouseDown);
                this.transform.position = myCanvasPosWhenMouseDown + new Vector3(0, deltaMoveDist, 0);
            }

        }
    }

    /// <summary>
    /// The saved position is used by restoreAndUnlockPosition; calling restore without a save first
    /// moves the panel to Vector3.zero, the field's default value.
    /// </summary>
    public void saveResetAndLockPosition()
    {
        this.myPositionBackup = (this.gameObject.transform as RectTransform).position;
        (this.gameObject.transform as RectTransform).position = Vector3.zero;
        this.positionLocked = true;
    }

    public void restoreAndUnlockPosition()
    {
        (this.gameObject.transform as RectTransform).position = this.myPositionBackup;
        this.positionLocked = false;
    }
}
