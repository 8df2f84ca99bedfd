/*
 * Lets a button edit one named color from MyData through a shared ColorPicker. A first click keeps
 * the label, hides every sibling, stretches the button across the top of its parent and shows the
 * picker. It also subscribes to picker changes so the button's fill and text follow the chosen
 * color. A second click, detected by the picker already being active, restores the saved layout
 * and label, writes the color back to MyData and saves it. It then shows the siblings again and
 * drops all picker listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class ColorPickerScript : MonoBehaviour
{

    private UiPositionController positionController;
    private string ButtonTextBackup = "Free Field Color";
    private TextMeshProUGUI myButtonText;
    private Image myImage;

    private Transform parentTransform;

    Vector2 savedAnchoredPosition;

    private Vector2 savedAnchorMin;
    private Vector2 savedAnchorMax;
    private Vector2 savedOffsetMin;
    private Vector2 savedOffsetMax;
    private Vector2 savedPivot;

    /// <summary>
    /// Captures every RectTransform property that setEditPosition overwrites, so restorePosition
    /// can undo the move exactly; it is called only in Start, so the layout at startup is the one
    /// restored.
    /// </summary>
    private void savePosition( )
    {
      RectTransform rectTransform = GetComponent<RectTransform>();

      savedAnchoredPosition = rectTransform.anchoredPosition;

      savedAnchorMin = rectTransform.anchorMin;
      savedAnchorMax = rectTransform.anchorMax;
      savedOffsetMin = rectTransform.offsetMin;
      savedOffsetMax = rectTransform.offsetMax;
      savedPivot = rectTransform.pivot;
    }

    private void restorePosition( )
    {
      RectTransform rectTransform = GetComponent<RectTransform>();
      rectTransform.anchoredPosition = savedAnchoredPosition;

      rectTransform.anchorMin = savedAnchorMin;
      rectTransform.anchorMax = savedAnchorMax;
      rectTransform.offsetMin = savedOffsetMin;
      rectTransform.offsetMax = savedOffsetMax;
      rectTransform.pivot = savedPivot;

    }


    // Use this for initialization
    void Start()
    {
      savePosition();

      myButtonText = gameObject.GetComponentInChildren<TextMeshProUGUI>();
      myImage = GetComponent<Image>();
      // The name must have at least six characters; everything after the first six is the color
      // key passed to MyData.
      myImage.color = MyData.getMyData().getColorByName( name.Substring( 6 ) );
      parentTransform = this.transform.parent.gameObject.transform;
      // The label is set to black or white against the fill through MyUtil, and the picker
      // listener recomputes it whenever the fill changes.
      myButtonText.color = MyUtil.getOppositeBlackWhiteColor( myImage.color );

      positionController = gameObject.GetComponentInParent<UiPositionController>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void setEditPosition()
    {
      RectTransform rectTransform = gameObject.GetComponent<RectTransform>();

        rectTransform.anchoredPosition = new Vector2( 0, 0 );

        // Anchors span 10%..90% of the parent's width and 85%..95% of its height; the zero offsets
        // make the rect fill exactly that band.
        rectTransform.anchorMin = new Vector2( 0.1f, 0.85f );
        rectTransform.anchorMax = new Vector2( 0.9f, 0.95f );

        rectTransform.offsetMax = new Vector2( 0, 0 );
        rectTransform.offsetMin = new Vector2( 0, 0 );
    }

    private void deactivateSiblings()
    {
      for( int i = 0; i < parentTransform.childCount; i++ )
      {
        GameObject childGameObject = parentTransform.GetChild( i ).gameObject;
        // This object is skipped so that only the button being edited stays visible.
        if( childGameObject != gameObject )
        {
          childGameObject.SetActive( false );
        }
      }

    }

    private void activateSiblings()
    {
      for( int i = 0; i < parentTransform.childCount; i++ )
      {
        // Every child is activated, including any that were inactive before deactivateSiblings
        // ran.
        parentTransform.GetChild( i ).gameObject.SetActive( true );
      }

    }


    public void OnMouseDown()
    {
      Debug.Log( gameObject.name + ".OnMouseDown called" );

      MenuContainer menuContainer = GameObject.Find("MenuContainer").GetComponent<MenuContainer>();
      GameObject colorPickerGO = menuContainer.getColorPickerGO();
      // The shared picker's active state selects the mode: inactive means start editing, active
      // means finish.
      if( !colorPickerGO.activeSelf )
      {
        // The current label is kept so the "OK" text can be swapped back on the second click.
        ButtonTextBackup = myButtonText.text;
        myButtonText.text = "<b>OK</b>";
        deactivateSiblings();
        setEditPosition();
        colorPickerGO.SetActive( true );

        ColorPicker cp = colorPickerGO.GetComponent<ColorPicker>();

        // assign the image's color to the color picker
        cp.AssignColor(myImage.color);

        // add an event listener for when the value changes
        cp.onValueChanged.AddListener(color => {
          // assign the result to the image's color
          myImage.color = color;
          myButtonText.color = MyUtil.getOppositeBlackWhiteColor( myImage.color );
        });
      }
      else
      {
        restorePosition();
        myButtonText.text = ButtonTextBackup;
        MyData myData = MyData.getMyData();
        // Uses the same Substring key as Start, so the edited color goes back to the entry it was
        // loaded from.
        myData.setColorByName( name.Substring(6), myImage.color);
        myData.saveMyData();
        activateSiblings();
        colorPickerGO.SetActive( false );
        // reset the listener
        ColorPicker cp = colorPickerGO.GetComponent<ColorPicker>();
        // A new listener is added in every edit session, so clearing them here keeps handlers from
        // piling up across sessions.
        cp.onValueChanged.RemoveAllListeners();
      }
    }

}
