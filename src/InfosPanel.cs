/*
 * Drives one info overlay that holds about-us text, a feedback form, a login form and a register
 * form, showing one at a time while pausing the game controller. Each activate method first calls
 * InitMe, which on its first run looks up the controller and fills all child texts from MyTexts.
 * The activate method then sets which sub-panels are visible. Button handlers forward login,
 * logout, register, feedback and back actions to the controller. ClickLogout and ClickBack rely on
 * ctrl having been set by an earlier InitMe.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public class InfosPanel : MonoBehaviour {

  public GameObject ArithmeticConstructorGameControllerGO;
  private ArithmeticConstructorGameController ctrl;
  public GameObject TextAboutUsContentGO;
  public GameObject FeedBackPanelGO;
  public GameObject ButtonBackGO;
  public GameObject LoginPanelGO;

  public GameObject LoginInputUserGO;
  public GameObject LoginInputPasswordGO;
  public GameObject LoginDynTextMessageGO;

  public GameObject RegisterPanelGO;

  public GameObject MenuContainerGO;
  public GameObject MenuSettingsGO;

  public GameObject StartPanelMenuGO;

  private void Submitted( string msg )
  {
  }

  private void EndEdit( string msg )
  {
  }

  private void ValueChanged( string msg )
  {
  }

  // Use this for initialization
  void Start () {
    // This event listener is called if user hits <Enter> and navigates away from the text box
    LoginInputUserGO.GetComponent<TMP_InputField>().onSubmit.AddListener( Submitted );
    // This event listener is called if user hits <Enter> or moves cursor away from the text box
    LoginInputUserGO.GetComponent<TMP_InputField>().onEndEdit.AddListener( EndEdit );
    // This event listener is called if letters are entered or deleted in the text box
    LoginInputUserGO.GetComponent<TMP_InputField>().onValueChanged.AddListener( ValueChanged  );
  }

  public void initLoginDialog()
  {
    // Clears both inputs and the message line so that a reopened login form starts blank.
    LoginInputUserGO.GetComponent<TMP_InputField>().text = "";
    LoginInputPasswordGO.GetComponent<TMP_InputField>().text = "";
    LoginDynTextMessageGO.GetComponent<TextMeshProUGUI>().text = "";
  }


    public  void activateTextAboutUs( ) {
        InitMe();
        gameObject.SetActive( true );
        TextAboutUsContentGO.SetActive( true );
        FeedBackPanelGO.SetActive( false );
        LoginPanelGO.SetActive( false );
        RegisterPanelGO.SetActive( false );
        ButtonBackGO.SetActive( true );
        // Each activate method ends by setting the controller to PAUSE while the overlay is shown.
        ctrl.setStatus( GAME_STATUS.PAUSE );
    }

    public  void activateFeedBack() {
        InitMe();
        gameObject.SetActive( true );
        TextAboutUsContentGO.SetActive( false );
        FeedBackPanelGO.SetActive( true );
        ButtonBackGO.SetActive( true );
        LoginPanelGO.SetActive( false );
        RegisterPanelGO.SetActive( false );
        ctrl.setStatus( GAME_STATUS.PAUSE );
    }

    public  void activateLogin() {
        InitMe();
        // Login also hides the start menu and hides the back button, unlike about-us and feedback.
        StartPanelMenuGO.SetActive(false);
        gameObject.SetActive( true );
        TextAboutUsContentGO.SetActive( false );
        FeedBackPanelGO.SetActive( false );
        ButtonBackGO.SetActive( false );
        LoginPanelGO.SetActive( true );
        RegisterPanelGO.SetActive( false );
        ctrl.setStatus( GAME_STATUS.PAUSE );
    }
    public  void activateRegister() {
        InitMe();
        gameObject.SetActive( true );
        TextAboutUsContentGO.SetActive( false );
        FeedBackPanelGO.SetActive( false );
        ButtonBackGO.SetActive( false );
        LoginPanelGO.SetActive( false );
        RegisterPanelGO.SetActive( true );
        ctrl.setStatus( GAME_STATUS.PAUSE );
    }


    /// <summary>
    /// Guards InitMe so that the lookup and text filling happen once, unless force is passed.
    /// </summary>
    bool isInitialized = false;

    public  void InitMe( bool force = false )
    {
      if( force || !isInitialized )
      {
        ctrl = ArithmeticConstructorGameControllerGO.GetComponent<ArithmeticConstructorGameController>();

        // The panel and every sub-panel are switched on first, because GetComponentsInChildren
        // skips inactive objects by default and their texts would be missed.
        gameObject.SetActive( true );
        FeedBackPanelGO.SetActive( true );
        TextAboutUsContentGO.SetActive( true );
        ButtonBackGO.SetActive( true );
        LoginPanelGO.SetActive( true );
        RegisterPanelGO.SetActive( true );
        InitMyTexte();
        // After filling, all sub-panels are switched off again while the panel itself stays
        // active; the calling activate method then turns on the one it needs.
        FeedBackPanelGO.SetActive( false );
        TextAboutUsContentGO.SetActive( false );
        ButtonBackGO.SetActive( false );
        LoginPanelGO.SetActive( false );
        RegisterPanelGO.SetActive( false );
        isInitialized = true;
      }
    }


    public void InitMyTexte() {

        // Each label's GameObject name is the lookup key; when the lookup returns null, the label
        // keeps its existing text.
        TextMeshProUGUI[] tmProUITextsInChildren = gameObject.GetComponentsInChildren<TextMeshProUGUI>();
        foreach( TextMeshProUGUI tmPro in tmProUITextsInChildren )
        {
          string myText = MyTexts.inst().get(tmPro.name);
          if( myText != null )
          {
            tmPro.text = myText;
          }
        }

        // Legacy UI Text components are filled by name the same way as the TextMeshPro labels.
        Text[] uiTextsInChildren = gameObject.GetComponentsInChildren<Text>();
        foreach( Text uiText in uiTextsInChildren )
        {
          string myText = MyTexts.inst().get(uiText.name);
          if( myText != null )
          {
            uiText.text = myText;
          }
        }
    }

    public void ClickCancel() {
        // Hides only this panel and leaves the game status unchanged.
        gameObject.SetActive( false );
    }

    public void ClickLogout() {
        ctrl.sendLogout();
    }

    public void ClickBack() {
        ctrl.closeAllMenues();
    }

    public void ClickSendFeedBack() {
        // InitMe here makes sure ctrl is set even if no activate method ran first.
        InitMe();
        ctrl.sendFeedBack();
    }

    public void ClickDoLogin() {
        InitMe();
        ctrl.sendLogin();
    }


    public void ClickDoRegister() {
        InitMe();
        ctrl.sendRegister();
    }



}
