/*
 * Keeps three TextMeshPro labels readable on this panel's background. changeTextColor reads the
 * Image color, gets the opposite black or white from MyUtil and applies it to the back, forward
 * and title texts.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GuideStatusPanel : MonoBehaviour {

  public GameObject TextTmprBackGO;
  public GameObject TextTmprForwGO;
  public GameObject TmprGuideGameTitleGO;

  public void changeTextColor()
  {
    Image img = gameObject.GetComponent<Image>();
    Color backgroundColor = img.color;
    Color textColor = MyUtil.getOppositeBlackWhiteColor( backgroundColor );

    TextMeshProUGUI textTMPR = TextTmprBackGO.GetComponent<TextMeshProUGUI>();
    textTMPR.color = textColor;

    textTMPR = TextTmprForwGO.GetComponent<TextMeshProUGUI>();
    textTMPR.color = textColor;

    textTMPR = TmprGuideGameTitleGO.GetComponent<TextMeshProUGUI>();
    textTMPR.color = textColor;

  }

  public void refresh()
  {

  }
}
