/*
 * Drives the start menu and the in-game menus. It lays out each menu's child elements in one or
 * two columns, fills texts and dropdowns from the localized strings and saved settings, colours
 * the menu being shown, and answers button and dropdown callbacks. InitMe rebuilds only when
 * forced, on first use, or when the session status in MyData has changed since the last build, so
 * other methods can call it freely. Menus are opened through setActiveMenu, which hides the others
 * and remembers one of them in previousActiveMenu for ClickBackFromSettings. Settings callbacks
 * write the chosen index into the shared MyData, save it and let the running game react.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using TMPro;

public class MenuContainer : MonoBehaviour
{
    /// <summary>
    /// Vertical gap left between consecutive stacked elements; both layout methods subtract it
    /// after each placed element.
    /// </summary>
    public const int GAP_BEETWEEN_MENU_ELEMENTS = 5;

    /// <summary>
    /// Start-session layout: top-left pivot and equal min/max Y anchors at 95 % of the parent
    /// height, so the height comes from the offsets while the width spans 20 % to 80 % of the
    /// parent.
    /// </summary>
    private const float StartMenElPivotX = 0.0f;
    private const float StartMenElPivotY = 1.0f;
    private const float StartMenElAnchorMinX = 0.2f;
    private const float StartMenElAnchorMaxX = 0.8f;
    private const float StartMenElAnchorMinY = 0.95f;
    private const float StartMenElAnchorMaxY = 0.95f;

    /// <summary>
    /// Layout for all other sessions: the same top line, but the width spans 53 % to 97 %, the
    /// right side of the parent.
    /// </summary>
    private const float GameMenElPivotX = 0.0f;
    private const float GameMenElPivotY = 1.0f;
    private const float GameMenElAnchorMinX = 0.53f;
    private const float GameMenElAnchorMaxX = 0.97f;
    private const float GameMenElAnchorMinY = 0.95f;
    private const float GameMenElAnchorMaxY = 0.95f;

    /// <summary>
    /// Two-column layout: the left column spans 5 % to 48 % and the right column 52 % to 95 %, both
    /// starting at 90 % of the parent height.
    /// </summary>
    private const float LeftColMenElAnchorMinX = 0.05f;
    private const float LeftColMenElAnchorMinY = 0.90f;
    private const float LeftColMenElAnchorMaxX = 0.48f;
    private const float LeftColMenElAnchorMaxY = 0.90f;
    private const float RightColMenElAnchorMinX = 0.52f;
    private const float RightColMenElAnchorMinY = 0.90f;
    private const float RightColMenElAnchorMaxX = 0.95f;
    private const float RightColMenElAnchorMaxY = 0.90f;

    public GameObject GameControllerGO;
    private ArithmeticConstructorGameController ctrl;
    public GameObject InfosPanelGO;
    private InfosPanel ipanel;

    public GameObject StartPanelMenuGO;
    public GameObject PanelLanguageGO;
    public GameObject PanelGameTypeGO;
    public GameObject PanelGameComplexityGO;
    public GameObject PanelUsedNumbersGO;
    public GameObject PanelErrorCountGO;
    public GameObject PanelUndoCountGO;
    public GameObject PanelMoveCountGO;
    public GameObject TextYourNotesWishesToTheGameGO;
    private GameObject colorPickerGO;

    public GameObject MenuButtonGO;

    /// <summary>
    /// Session status the menus were last built for; NULL means not built yet, which makes the
    /// first InitMe run.
    /// </summary>
    private MyData.SESSION_STATUS initializedSessionStatus = MyData.SESSION_STATUS.NULL;
    /// <summary>
    /// Menu hidden by the latest setActiveMenu call and reopened by ClickBackFromSettings; null
    /// when no menu was open.
    /// </summary>
    private GameObject previousActiveMenu = null;

    /// <summary>
    /// Fetches the controller lazily, so callbacks work even before InitMe has filled ctrl.
    /// </summary>
    private ArithmeticConstructorGameController getCtrl()
    {
        if (ctrl == null)
        {
            ctrl = this.GameControllerGO.GetComponent<ArithmeticConstructorGameController>();
        }

        return ctrl;
    }

    public GameObject getColorPickerGO()
    {
        return colorPickerGO;
    }
        
    // Start is called before the first frame update
    void Start()
    {
        InitMe();
    }

    /// <summary>
    /// Layout depends on whether SessionStatus is START, so a status change since the last build
    /// triggers a rebuild. Children whose names start with TwoColumns get the two-column layout,
    /// names starting with Start are left as they are, and all others get the single-column layout.
    /// </summary>
    public void InitMe(bool force = false)
    {
        MyData myData = MyData.getMyData();
        if (force || MyData.SESSION_STATUS.NULL == initializedSessionStatus || initializedSessionStatus != myData.SessionStatus)
        {
            ctrl = this.GameControllerGO.GetComponent<ArithmeticConstructorGameController>();
            ipanel = this.InfosPanelGO.GetComponent<InfosPanel>();
            myData = MyData.getMyData();

            foreach (Transform child in gameObject.transform)
            {
                if (child.name.StartsWith("TwoColumns"))
                {
                    arrangeMenuGeometryTwoColumns(child.gameObject);
                }
                else if (!child.name.StartsWith("Start"))
                {
                    arrangeMenuGeometry(child.gameObject);
                }
            }

            InitAllMenues();

            // The colour picker is loaded under the Canvas object on every rebuild and kept for
            // getColorPickerGO.
            colorPickerGO = MyUtil.loadColorPicker(GameObject.Find("Canvas"), false);

            // Recorded last, so a rebuild that throws partway through is tried again on the next
            // call.
            initializedSessionStatus = myData.SessionStatus;
        }
    }

    /// <summary>
    /// Fills every menu with localized text and marks the saved option as selected in each
    /// dropdown.
    /// </summary>
    public void InitAllMenues()
    {
        MyData.InitDropdownTexte();

        MyData myData = MyData.getMyData();

        // All seven dropdown panels are switched on before they are filled.
        this.PanelLanguageGO.SetActive(true);
        this.PanelGameTypeGO.SetActive(true);
        this.PanelGameComplexityGO.SetActive(true);
        this.PanelUsedNumbersGO.SetActive(true);
        this.PanelErrorCountGO.SetActive(true);
        this.PanelUndoCountGO.SetActive(true);
        this.PanelMoveCountGO.SetActive(true);

        MyTexts myTexts = MyTexts.inst();

        TextMeshProUGUI[] texts;
        texts = gameObject.GetComponentsInChildren<TextMeshProUGUI>(true);
        // Each text element's object name is the key into MyTexts, inactive elements included; a
        // null lookup leaves the existing text untouched.
        foreach (TextMeshProUGUI text in texts)
        {
            string localizedText = myTexts.get(text.name);
            if (localizedText != null)
            {
                text.text = localizedText;
            }
        }

        // The start panel is localized separately, with the same name-as-key rule.
        texts = StartPanelMenuGO.GetComponentsInChildren<TextMeshProUGUI>(true);
        foreach (TextMeshProUGUI text in texts)
        {
            string localizedText = MyTexts.inst().get(text.name);
            if (localizedText != null)
            {
                text.text = localizedText;
            }
        }

        // Each dropdown gets its label, its option list and the saved index from MyData as its
        // current selection.
        MyUtil.InitDropdownPanel(this.PanelLanguageGO, MyTexts.inst().TextLanguage, MyData.TextLanguageArr, myData.languageIdx);
        MyUtil.InitDropdownPanel(this.PanelGameTypeGO, MyTexts.inst().TextGameType, MyData.TextTypeOfGameArr, myData.typeOfGameIdx);
        MyUtil.InitDropdownPanel(this.PanelGameComplexityGO, MyTexts.inst().TextGameComplexity, MyData.TextGameComplexityArr, myData.gameComplexityIdx);
        MyUtil.InitDropdownPanel(this.PanelUsedNumbersGO, MyTexts.inst().TextUsedNumbers, MyData.TextUsedNumbersArr, myData.usedNumbersIdx);
        MyUtil.InitDropdownPanel(this.PanelErrorCountGO, MyTexts.inst().TextErrorCount, MyData.TextErrorCountArr, myData.errorCountIdx);
        MyUtil.InitDropdownPanel(this.PanelUndoCountGO, MyTexts.inst().TextUndoCount, MyData.TextUndoCountArr, myData.undoCountIdx);
        MyUtil.InitDropdownPanel(this.PanelMoveCountGO, MyTexts.inst().TextMoveCount, MyData.TextMoveCountArr, myData.moveCountIdx);

        this.TextYourNotesWishesToTheGameGO.GetComponent<UnityEngine.UI.Text>().text = MyTexts.inst().TextYourNotesWishesToTheGame;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Colours only the menu's direct children, chosen by name prefix: Panel children are treated
    /// as dropdown panels and Button children as buttons, and anything else keeps its colours.
    /// </summary>
    private void setColorsOfAllMenuElements(GameObject argMenu)
    {
        MyData myData = MyData.getMyData();

        foreach (Transform child in argMenu.transform)
        {
            GameObject go = child.gameObject;

            if (go.name.StartsWith("Panel"))
            {
                go.GetComponent<UnityEngine.UI.Image>().color = myData.MenuDropdownColor;

                TextMeshProUGUI[] textLabelArr = go.GetComponentsInChildren<TextMeshProUGUI>(true);
                foreach(TextMeshProUGUI text in textLabelArr)
                {
                    text.color = myData.MenuTextColor;
                }

                // Called without the include-inactive flag, so images under hidden children keep
                // their old colour; the panel's own image is in this set too and keeps the dropdown
                // colour.
                UnityEngine.UI.Image[] imageArr = go.GetComponentsInChildren<UnityEngine.UI.Image>();
                foreach(UnityEngine.UI.Image image in imageArr)
                {
                    if (image.gameObject != go)
                        image.color = myData.MenuDropdownElementColor;
                }

                // The toggles are the dropdown list items. ColorBlock is a struct, so it is
                // copied, changed and assigned back for the change to take effect.
                UnityEngine.UI.Toggle[] toggleArr = go.GetComponentsInChildren<UnityEngine.UI.Toggle>(true);
                foreach(UnityEngine.UI.Toggle toggle in toggleArr)
                {
                    UnityEngine.UI.ColorBlock colors = toggle.colors;
                    colors.normalColor = myData.MenuDropdownItemColor;
                    colors.selectedColor = myData.MenuDropdownItemSelectedColor;
                    toggle.colors = colors;
                }
            }
            else if (go.name.StartsWith("Button"))
            {
                go.GetComponent<UnityEngine.UI.Image>().color = myData.MenuButtonColor;

                UnityEngine.UI.Button btn = go.GetComponent<UnityEngine.UI.Button>();
                // The highlighted colour equals the button's normal colour, so hovering does not
                // change its look.
                UnityEngine.UI.ColorBlock colors = btn.colors;
                colors.highlightedColor = myData.MenuButtonColor;
                btn.colors = colors;

                go.GetComponentInChildren<TextMeshProUGUI>().color = myData.MenuTextColor;
            }
        }
    }

    /// <summary>
    /// Shows argMenu and hides the start panel and every other direct child. previousActiveMenu
    /// ends as the last visible menu found: the start panel if it was shown, then overwritten by
    /// any other visible child, in child order. Example: with only the start panel visible and
    /// settings requested, previousActiveMenu becomes the start panel.
    /// </summary>
    public void setActiveMenu(GameObject argMenu)
    {
        // Makes sure the layout matches the current session status before the menu appears.
        InitMe();

        previousActiveMenu = null;
        if (StartPanelMenuGO.activeSelf)
        {
            previousActiveMenu = StartPanelMenuGO;
        }
        StartPanelMenuGO.SetActive(false);

        foreach (Transform child in gameObject.transform)
        {
            GameObject go = child.gameObject;

            if (go.activeSelf)
            {
                if (go != argMenu)
                {
                    previousActiveMenu = go;
                    go.SetActive(false);
                }
            }
            else
            {
                if (go == argMenu)
                {
                    go.SetActive(true);
                }
            }
        }

        setColorsOfAllMenuElements(argMenu);
    }

    /// <summary>
    /// Hides every direct child and the start panel. Callers pass true when play continues, so the
    /// controller restores its status, and false when another panel takes over.
    /// </summary>
    public void closeAllMenus(bool doRestoreGameStatus)
    {
        foreach (Transform child in gameObject.transform)
        {
            child.gameObject.SetActive(false);
        }
        StartPanelMenuGO.SetActive(false);
        this.StartPanelMenuGO.SetActive(false);

        if (doRestoreGameStatus)
        {
            this.getCtrl().restoreStatus();
        }
    }

    /// <summary>
    /// True if any direct child or the start panel is visible; the menu toggle uses this to decide
    /// whether to open or close.
    /// </summary>
    public bool checkMenuActive()
    {
        foreach (Transform child in gameObject.transform)
        {
            if (child.gameObject.activeSelf)
            {
                return true;
            }
        }

        if (this.StartPanelMenuGO.activeSelf)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stacks the visible children from the top down in one column; hidden children are skipped and
    /// take no space. The horizontal anchors depend on whether the session status is START.
    /// </summary>
    public void arrangeMenuGeometry(GameObject menu)
    {
        float yOffset = 0;

        foreach (Transform child in menu.transform)
        {
            GameObject el = child.gameObject;

            if (el.activeSelf)
            {
                float yOffsetNext;
                if (MyData.getMyData().SessionStatus == MyData.SESSION_STATUS.START)
                {
                    // Start-Menu is horizontal centered
                    this.arrangeMenuElementGeometry(el, new Vector2(MenuContainer.StartMenElAnchorMinX, MenuContainer.StartMenElAnchorMinY), new Vector2(MenuContainer.StartMenElAnchorMaxX, MenuContainer.StartMenElAnchorMaxY), yOffset, out yOffsetNext);
                }
                else
                {
                    // Game-Menus are on the right half of the screen
                    this.arrangeMenuElementGeometry(el, new Vector2(MenuContainer.GameMenElAnchorMinX, MenuContainer.GameMenElAnchorMinY), new Vector2(MenuContainer.GameMenElAnchorMaxX, MenuContainer.GameMenElAnchorMaxY), yOffset, out yOffsetNext);
                }
                // The next element starts one gap below the bottom edge of this one.
                yOffset = yOffsetNext - MenuContainer.GAP_BEETWEEN_MENU_ELEMENTS;
            }
        }
    }

    /// <summary>
    /// Alternates visible children between the left and right columns, each column keeping its own
    /// running offset; hidden children do not switch the column. Example: visible A, B, C puts A
    /// and C on the left and B on the right, with C placed under A.
    /// </summary>
    public void arrangeMenuGeometryTwoColumns(GameObject menu)
    {
        float yOffsetLeft = 0;
        float yOffsetRight = 0;
        
        int col_idx = 0;

        foreach (Transform child in menu.transform)
        {
            GameObject el = child.gameObject;

            if (el.activeSelf)
            {
                float yOffsetNext;

                if (col_idx == 0)
                {
                    // left column
                    this.arrangeMenuElementGeometry(el, new Vector2(MenuContainer.LeftColMenElAnchorMinX, MenuContainer.LeftColMenElAnchorMinY), new Vector2(MenuContainer.LeftColMenElAnchorMaxX, MenuContainer.LeftColMenElAnchorMaxY), yOffsetLeft, out yOffsetNext);
                    yOffsetLeft = yOffsetNext - MenuContainer.GAP_BEETWEEN_MENU_ELEMENTS;
                }
                else
                {
                    // right column
                    this.arrangeMenuElementGeometry(el, new Vector2(MenuContainer.RightColMenElAnchorMinX, MenuContainer.RightColMenElAnchorMinY), new Vector2(MenuContainer.RightColMenElAnchorMaxX, MenuContainer.RightColMenElAnchorMaxY), yOffsetRight, out yOffsetNext);
                    yOffsetRight = yOffsetNext - MenuContainer.GAP_BEETWEEN_MENU_ELEMENTS;
                }
                col_idx = 1 - col_idx;
            }
        }
    }

    /// <summary>
    /// Places one element with its top edge at yOffset below the anchor line and returns the y of
    /// its bottom edge in yOffsetNextFreeCoord. Zero X offsets make the width exactly the anchor
    /// span.
    /// </summary>
    public void arrangeMenuElementGeometry(GameObject el, Vector2 anchorMin, Vector2 anchorMax, float yOffset, out float yOffsetNextFreeCoord)
    {
        RectTransform rect = (RectTransform)el.transform;

        rect.anchoredPosition = new Vector2(0.0f, yOffset);
        rect.anchorMin = anchorMin;
        rect.anchorMax = anchorMax;

        if (MyData.getMyData().SessionStatus == MyData.SESSION_STATUS.START)
        {
            rect.pivot = new Vector2(MenuContainer.StartMenElPivotX, MenuContainer.StartMenElPivotY);  // the more left < 1/2 the more the menu goes to the right ; > 1/2 the more the menu goes to the left
        }
        else
        {
            rect.pivot = new Vector2(MenuContainer.GameMenElPivotX, MenuContainer.GameMenElPivotY);  // the more left < 1/2 the more the menu goes to the right ; > 1/2 the more the menu goes to the left
        }
        // Top edge at yOffset, bottom edge lower by the height read from sizeDelta.y, so the
        // element keeps its height. Example: yOffset -45 and sizeDelta.y 40 give a span from -45
        // to -85, and the next free coordinate is -85.
        rect.offsetMax = new Vector2(0.0f, yOffset);
        rect.offsetMin = new Vector2(0.0f, yOffset - rect.sizeDelta.y);

        yOffsetNextFreeCoord = yOffset - rect.sizeDelta.y;
    }

    /// <summary>
    /// Searches direct children only, by exact name; returns the first match or null.
    /// </summary>
    public GameObject findChildByName(string name)
    {
        foreach (Transform child in gameObject.transform)
        {
            if (name.Equals(child.gameObject.name))
            {
                return child.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Menu button toggle. When no menu and no info panel is open, it picks the menu for the
    /// current phase (outside a game, tutorial, or in play), opens it and pauses. Otherwise it
    /// closes every menu, restores the game status and hides the info panel.
    /// </summary>
    public void ClickActivateDeactiveMenuOnOffGame()
    {
        this.getCtrl().TxtBigMessageGO.SetActive(false);

        if (!(this.checkMenuActive() || InfosPanelGO.activeSelf))
        {
            MyData myData = MyData.getMyData();

            GameObject onOffGameGo;
            if (this.ctrl.outerGame())
            {
                onOffGameGo = this.findChildByName("PanelMenuOffGame");
            }
            else if (this.ctrl.isTutorialPhase())
            {
                onOffGameGo = this.findChildByName("PanelMenuOnGuide");
            }
            else
            {
                onOffGameGo = this.findChildByName("PanelMenuOnGame");
            }
            this.setActiveMenu(onOffGameGo);
            this.ctrl.setStatus(GAME_STATUS.PAUSE);
        }
        else
        {
            this.closeAllMenus(true);
            InfosPanelGO.SetActive(false);
        }
    }

    /// <summary>
    /// The start menu is shown directly, not through setActiveMenu, so previousActiveMenu is left
    /// as it was.
    /// </summary>
    public void ActivateStartMenu()
    {
        this.InitMe();
        this.getCtrl().TxtBigMessageGO.SetActive(false);
        this.StartPanelMenuGO.SetActive(true);
        this.ctrl.setStatus(GAME_STATUS.PAUSE);
    }

    public void ClickNewGame()
    {
        // Menus close before the controller starts the new game.
        this.closeAllMenus(true);
        this.getCtrl().initGame();
    }

    public void ClickTutorial()
    {
        this.closeAllMenus(true);
        this.getCtrl().initTutorial();
    }

    public void ClickSettings()
    {
        this.setActiveMenu(this.findChildByName("PanelMenuSettings"));
    }

    /// <summary>
    /// Login, register, about and feedback hand over to the info panel, so the menus close without
    /// restoring the game status.
    /// </summary>
    public void ClickLogin()
    {
        Debug.Log("CLICK  LOGIN");
        ipanel.activateLogin();
        ipanel.initLoginDialog();
        this.closeAllMenus(false);
    }

    public void ClickRegister()
    {
        ipanel.activateRegister();
        this.closeAllMenus(false);
    }

    public void ClickBackFromColorChooseMenu()
    {
        this.ClickSettings();
    }

    public void ClickAboutUs()
    {
        ipanel.activateTextAboutUs();
        this.closeAllMenus(false);
    }

    public void ClickContinue()
    {
        this.closeAllMenus(true);
    }

    public void ClickQuit()
    {
        // Quitting shows the rating panel instead of leaving at once.
        this.closeAllMenus(false);
        this.getCtrl().SchoolNotePanelGO.SetActive(true);
    }

    public void ClickMainMenu()
    {
        // The start menu ends up as the only visible menu, and the game is paused.
        this.closeAllMenus(false);
        this.ActivateStartMenu();
    }

    public void ClickColors()
    {
        this.setActiveMenu(this.findChildByName("TwoColumnsPanelMenuColors"));
    }

    public void ClickFeedBack()
    {
        ipanel.activateFeedBack();
        this.closeAllMenus(false);
    }

    public void ClickGoOut()
    {
        this.closeAllMenus(true);
    }

    public void ClickCancel()
    {
        this.closeAllMenus(true);
    }

    /// <summary>
    /// Applies only a changed choice: it stores the index, takes the matching language code from
    /// TextLanguageArr, passes it to the user manager and saves.
    /// </summary>
    public void ChooseLanguage()
    {
        MyData myData = MyData.getMyData();

        int chosenOption = MyUtil.GetChosenOption(PanelLanguageGO);
        
        if (myData.languageIdx != chosenOption)
        {
            myData.languageIdx = chosenOption;
            myData.USR_usr_lang = MyData.TextLanguageArr[myData.languageIdx];

            getCtrl().UserManagerGO.GetComponent<Assets.Scripts.UserManagement.UserManager>().changeCurrentLanguage(myData.USR_usr_lang);

            myData.saveMyData();
        }
    }

    /// <summary>
    /// Changing the game type ends the running game before the new index is stored; picking the
    /// same type again does nothing.
    /// </summary>
    public void ChooseTypeOfGame()
    {
        MyData myData = MyData.getMyData();

        int chosenOption = MyUtil.GetChosenOption(PanelGameTypeGO);

        if (myData.typeOfGameIdx != chosenOption)
        {
            if (getCtrl().currentGame != null)
            {
                this.ctrl.currentGame.endGame(false);
            }
            myData.typeOfGameIdx = chosenOption;
            myData.saveMyData();
        }
    }

    /// <summary>
    /// Stores and saves on every call, even when the value is unchanged, then lets the running game
    /// refresh with the new setting; the next three callbacks work the same way.
    /// </summary>
    public void ChooseGameComplexity()
    {
        MyData myData = MyData.getMyData();

        myData.gameComplexityIdx = MyUtil.GetChosenOption(PanelGameComplexityGO);

        myData.saveMyData();

        if (getCtrl().currentGame != null)
        {
            this.ctrl.currentGame.refresh();
        }
    }

    public void ChooseUsedNumbers()
    {
        MyData myData = MyData.getMyData();

        myData.usedNumbersIdx = MyUtil.GetChosenOption(PanelUsedNumbersGO);

        myData.saveMyData();

        if (getCtrl().currentGame != null)
        {
            this.ctrl.currentGame.refresh();
        }
    }

    public void ChooseErrorCount()
    {
        MyData myData = MyData.getMyData();

        myData.errorCountIdx = MyUtil.GetChosenOption(PanelErrorCountGO);

        myData.saveMyData();

        if (getCtrl().currentGame != null)
        {
            this.ctrl.currentGame.refresh();
        }
    }

    public void ChooseUndoCount()
    {
        MyData myData = MyData.getMyData();

        myData.undoCountIdx = MyUtil.GetChosenOption(PanelUndoCountGO);

        myData.saveMyData();

        if (getCtrl().currentGame != null)
        {
            this.ctrl.currentGame.refresh();
        }
    }

    public void ChooseMoveCount()
    {
        MyData myData = MyData.getMyData();

        myData.moveCountIdx = MyUtil.GetChosenOption(PanelMoveCountGO);

        myData.saveMyData();

        if (getCtrl().currentGame != null)
        {
            this.ctrl.currentGame.refresh();
        }
    }

    /// <summary>
    /// Reopens the menu that setActiveMenu recorded, if any, and hides settings; previousActiveMenu
    /// then points at the settings menu.
    /// </summary>
    public void ClickBackFromSettings()
    {
        if (this.previousActiveMenu != null)
        {
            this.previousActiveMenu.SetActive(true);
        }
        GameObject settingsMenu = findChildByName("PanelMenuSettings");
        settingsMenu.SetActive(false);
        this.previousActiveMenu = settingsMenu;
    }
}
