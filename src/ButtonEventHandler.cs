/*
 * Widens a UI element's anchor box while the pointer is over it and restores the box on exit.
 * Start records the original anchors and works out the enlarged pair once, so OnMouseOver and
 * OnMouseExit only swap in stored values and must run after Start.
 */
using UnityEngine;
using UnityEngine.UI;
public class ButtonEventHandler : MonoBehaviour
{
    /// <summary>
    /// Growth in X is a percent of the anchor width, split equally between both sides; growth in Y
    /// is zero, so the height never changes.
    /// </summary>
    public const float POINTER_ENTER_INCREASE_BUTTON_X_SIZE_PERCENT = 10;
    public const float POINTER_ENTER_INCREASE_BUTTON_Y_SIZE_PERCENT = 0;

    private Vector2 normalAnchorMin;
    private Vector2 normalAnchorMax;

    private Vector2 overAnchorMin;
    private Vector2 overAnchorMax;

    void Start()
    {
        RectTransform rctTransform = gameObject.GetComponent<RectTransform>();
        normalAnchorMin = rctTransform.anchorMin;
        normalAnchorMax = rctTransform.anchorMax;
        // Each side moves by half the total growth: anchors 0.2..0.6 in x give width 0.4, 10% of
        // that is 0.04, so dx = 0.02 and the hover anchors become 0.18..0.62.
        float dx = (normalAnchorMax.x - normalAnchorMin.x) * POINTER_ENTER_INCREASE_BUTTON_X_SIZE_PERCENT / 100 / 2;
        float dy = (normalAnchorMax.y - normalAnchorMin.y) * POINTER_ENTER_INCREASE_BUTTON_Y_SIZE_PERCENT / 100 / 2;
        overAnchorMin = new Vector2(normalAnchorMin.x - dx, normalAnchorMin.y - dy);
        overAnchorMax = new Vector2(normalAnchorMax.x + dx, normalAnchorMax.y + dy);
    }

    public void OnMouseOver()
    {
        RectTransform rctTransform = gameObject.GetComponent<RectTransform>();
        rctTransform.anchorMin = overAnchorMin;
        rctTransform.anchorMax = overAnchorMax;
    }

    public void OnMouseExit()
    {
        RectTransform rctTransform = gameObject.GetComponent<RectTransform>();
        rctTransform.anchorMin = normalAnchorMin;
        rctTransform.anchorMax = normalAnchorMax;
    }
}
