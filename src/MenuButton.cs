/*
 * Enlarges a menu button's anchor box by a fixed percent on pointer enter and shrinks
 * mySubObject's anchor box by the inverse factor. If the sub-object is anchored inside the button,
 * it keeps roughly its on-screen size. Start caches both RectTransforms and all four anchor pairs,
 * so the pointer handlers and the size methods only assign stored values and need Start to have
 * run.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuButton : MonoBehaviour , IPointerEnterHandler, IPointerExitHandler
{

  public GameObject mySubObject;

  public const float BIGGER_SIZE_FACTOR_PERCENT = 10;

  RectTransform rt;
  Vector2 anchorMinOrig, anchorMaxOrig;
  Vector2 anchorMinBigger, anchorMaxBigger;

  RectTransform subRt;
  Vector2 subAnchorMinOrig, subAnchorMaxOrig;
  Vector2 subAnchorMinSmaller, subAnchorMaxSmaller;

  public void Start()
  {
      rt = GetComponent<RectTransform>();
      anchorMinOrig = rt.anchorMin;
      anchorMaxOrig = rt.anchorMax;

      float cx = (rt.anchorMin.x + rt.anchorMax.x) / 2;
      float cy = (rt.anchorMin.y + rt.anchorMax.y) / 2;
      // Scales the half-extent by 1.1 about the center: anchors 0.4..0.6 give center 0.5 and half
      // 0.1, which becomes 0.11, so the enlarged anchors are 0.39..0.61.
      float dx = (rt.anchorMax.x - rt.anchorMin.x) / 2  * ( 100 + BIGGER_SIZE_FACTOR_PERCENT ) / 100;
      float dy = (rt.anchorMax.y - rt.anchorMin.y) / 2  * ( 100 + BIGGER_SIZE_FACTOR_PERCENT ) /100;

      anchorMinBigger = new Vector2( cx-dx, cy-dy );
      anchorMaxBigger = new Vector2( cx+dx, cy+dy );

      subRt = mySubObject.GetComponent<RectTransform>();
      subAnchorMinOrig = subRt.anchorMin;
      subAnchorMaxOrig = subRt.anchorMax;

      cx = (subRt.anchorMin.x + subRt.anchorMax.x) / 2;
      cy = (subRt.anchorMin.y + subRt.anchorMax.y) / 2;
      // Divides the half-extent by 1.1 instead: sub anchors 0..1 give half 0.5, which becomes
      // about 0.4545, so the smaller anchors are about 0.045..0.955.
      dx = (subRt.anchorMax.x - subRt.anchorMin.x) / 2 / ( 100 + BIGGER_SIZE_FACTOR_PERCENT ) * 100;
      dy = (subRt.anchorMax.y - subRt.anchorMin.y) / 2  / ( 100 + BIGGER_SIZE_FACTOR_PERCENT ) * 100;


      subAnchorMinSmaller = new Vector2( cx-dx, cy-dy );
      subAnchorMaxSmaller  = new Vector2( cx+dx, cy+dy );
  }

  public void OnPointerEnter(PointerEventData eventData)
  {

      makeMySizeBigger();
  }

  public void OnPointerExit(PointerEventData eventData)
  {
      makeMySizeNormal();
  }

  public void makeMySizeBigger()
  {
    rt.anchorMin = anchorMinBigger;
    rt.anchorMax = anchorMaxBigger;

    subRt.anchorMin = subAnchorMinSmaller;
    subRt.anchorMax = subAnchorMaxSmaller;
  }

  public void makeMySizeNormal()
  {
    rt.anchorMin = anchorMinOrig;
    rt.anchorMax = anchorMaxOrig;

    subRt.anchorMin = subAnchorMinOrig;
    subRt.anchorMax = subAnchorMaxOrig;

  }




}
