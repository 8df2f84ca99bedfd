/*
 * Runs one scene of a game in which values from a one-row number strip are dragged onto the cells
 * of a 39x39 play field, with both grids built from sprite block managers. Update is the hub. An
 * INIT_GAME status makes it call initGame, and initPhase then rebuilds both grids, picks GameGuide
 * or GameGeneral (or none) and sets START. Later frames call startGame once and then turn press,
 * drag and release into the shared userActionStatus, which the current game reads in its refresh
 * call the same frame. Status keeps one step of history so closeAllMenues can return to what was
 * current before a menu opened. Network calls through NetCommunicator are polled in coroutines,
 * and their outcome is shown as a rising big message or flying coins.
 */
using Assets.Scripts.UserManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ArithmeticConstructorGameController : MonoBehaviour {
    /// <summary>
    /// Scale of the whole choose strip; reCreateChooseLine also multiplies the negative part of the
    /// strip's left border by it to get the strip's starting x position.
    /// </summary>
    public const float COMMON_SCALE_FOR_CHOOSE_LINE = 1.5f;
    /// <summary>
    /// Multiplier on the natural log of the ratio of finger distances when a two-finger gesture
    /// changes the slider value.
    /// </summary>
    public const float TWO_FINGER_RESIZING_LOGFACTOR = 0.9f;

    /// <summary>
    /// Singleton taken in Start; it holds colors, the number-range index, the game type and scores,
    /// and initPhase reloads it before each game.
    /// </summary>
    private MyData myData;

    public GameObject UserManagerGO = null;
    public GameObject CameraGO = null;
    public GameObject InputFieldFeedBackTextGO = null;
    public GameObject InfosPanelGO = null;
    public GameObject undoButtonGO = null;
    public GameObject newGameButtonGO = null;
    public GameObject highPanelGO = null;
    public GameObject gameStatusPanelGO = null;
    public GameObject guideStatusPanelGO = null;
    public GameObject SchoolNotePanelGO = null;
    public GameObject ButtonSolutionNotInProd = null;
    public GameObject TxtSolutionTextDeleteInProductionGO = null;
    public GameObject ButtonDeletePlayerPrefsNotInProd = null;
    public GameObject MenuContainerGO = null;
    public GameObject StartPanelMenuGO = null;
    public GameObject GuidePanelsGO = null; // GuidePanelsGO contains all those GO which should
                                            // only be shown during/after a guide
    private GameStatusPanel gameStatusPanel;
    private GuideStatusPanel guideStatusPanel;
    public GameObject coinsGO =null;
    public GameObject coinsTextGO = null;

    /// <summary>
    /// Play field grid; when it is not assigned in the scene, initPhase instantiates it from the
    /// SpriteBlockManager prefab.
    /// </summary>
    public SpriteBlockManager fieldMan = null;
    /// <summary>
    /// One-row strip of selectable values, created the same way as fieldMan when it is not
    /// assigned.
    /// </summary>
    public SpriteBlockManager chooseMan = null;

    /// <summary>
    /// Sprite with text that follows the pointer while a strip value is dragged above the strip; it
    /// is created once and hidden on every release.
    /// </summary>
    private GameObject draggingGO = null;
    public GameObject SizeChangeSliderGO = null;

    /// <summary>
    /// World y of the top edge of the strip cells, set in initPhase; a release above it is treated
    /// as a drop on the field, and a drag above it shows draggingGO.
    /// </summary>
    public float yLineAboveChoose = 0;
    /// <summary>
    /// World y of the bottom edge of the strip cells; dragging below it drops the strip cell picked
    /// at the press.
    /// </summary>
    public float yLineBelowChoose;

    /// <summary>
    /// Screen corners in world coordinates, taken once in initPhase;
    /// correctMovingDeltaCauseOfLimits clamps field movement against them.
    /// </summary>
    private Vector3 ScreenLeftLowerCornerWorldCoord;
    private Vector3 ScreenRightUpperCornerWorldCoord;

    // current Status: initial status is INIT_GAME or GAME; final status is GAME_OVER
    private GAME_STATUS currentStatus;
    private GAME_STATUS prevStatus; // previous Status, so that we can switch back to it
    /// <summary>
    /// Game logic object chosen in initPhase; it is null when the selected game type has no
    /// implementation, and in that case the status is set to GAME_OVER so Update stops before using
    /// it.
    /// </summary>
    public AbstractGame currentGame = null;

    public GameObject guideObjectManagerGO = null;

    public GameObject GameObjectUtilGO = null;
    /// <summary>
    /// Resolved lazily by getGameObjectUtil; animateBigMessage and flyCoinsWithScore use the field
    /// directly only after a getter call on an earlier line has filled it.
    /// </summary>
    private GameObjectUtil gou = null;

    public GameObject TxtBigMessageGO = null;

    private NetCommunicator netComm;
    public GameObject TraceNotInProdGO = null;
    /// <summary>
    /// Together with TraceChangeTime this throttles LogTrace, so a new trace text replaces the
    /// shown one at most every half second unless alwaysChange is set.
    /// </summary>
    private const float TRACE_TIMEOUT = 0.5f;
    private float TraceChangeTime;
    /// <summary>
    /// Cleared and refilled on every frame that reaches input handling, before currentGame.refresh
    /// runs, so it describes only that frame's pointer event.
    /// </summary>
    public UserActionStatus userActionStatus = new UserActionStatus(); // 28.7.2021: new member for guide play
    /// <summary>
    /// Selects GameGuide and the guide status panel instead of GameGeneral and the game status
    /// panel.
    /// </summary>
    private bool tutorialPhase = false;
    public DateTime startGameTs;

    /// <summary>
    /// Strip cell under the pointer at the press; while it is set, dragging moves either the strip
    /// or draggingGO.
    /// </summary>
    private SpriteWithText curChooseSwt;
    /// <summary>
    /// Field cell under the pointer at the press; a press outside the strip only makes the field
    /// movable when this is found.
    /// </summary>
    private SpriteWithText curFieldSwt;
    /// <summary>
    /// Offset returned by findSwtByCoord for the pressed strip cell; it is subtracted when placing
    /// draggingGO and when looking up the field cell at release, so the drop uses the sprite's
    /// position rather than the raw pointer.
    /// </summary>
    private Vector3 curChooseDelta;
    private Vector3 curFieldDelta;
    /// <summary>
    /// World point of the press; drag offsets are always measured from it, not from the previous
    /// frame.
    /// </summary>
    private Vector3 downMouseCoord;
    private Vector3 downFinger2Coord;


    /// <summary>
    /// Strip x position at the press; the strip is placed at this value plus the pointer's x
    /// travel, so scrolling does not accumulate error over frames.
    /// </summary>
    private float clickChooseManX;
    /// <summary>
    /// Field position and corner bounds captured at the press; dragging recomputes the position
    /// from these plus a clamped offset on every frame.
    /// </summary>
    private Vector3 clickFieldManPos;
    private Vector3 clickFieldManMinPos;
    private Vector3 clickFieldManMaxPos;
    /// <summary>
    /// Cleared when a strip drag leaves the strip band, so the strip cannot scroll again until the
    /// next press.
    /// </summary>
    private bool chooseMoveAllowed = false;
    private bool fieldMoveAllowed = false;
    private bool fieldResizeAllowed = false;
    /// <summary>
    /// Slider value at the start of a gesture; a release rebases it to CurSliderValue so the next
    /// gesture continues from the last value.
    /// </summary>
    private float StartSliderValue;
    private float CurSliderValue;

    /// <summary>
    /// Looks up the component on first use and caches it; each of the three getters here works this
    /// way.
    /// </summary>
    public GameStatusPanel getGameStatusPanel()
    {
        if (gameStatusPanel == null)
        {
            gameStatusPanel = gameStatusPanelGO.GetComponent<GameStatusPanel>();
        }
        return gameStatusPanel;
    }
    public GuideStatusPanel getGuideStatusPanel()
    {
        if (guideStatusPanel == null)
        {
            guideStatusPanel = guideStatusPanelGO.GetComponent<GuideStatusPanel>();
        }
        return guideStatusPanel;
    }
    public GameObjectUtil getGameObjectUtil()
    {
        if (gou == null)
        {
            gou = GameObjectUtilGO.GetComponent<GameObjectUtil>();
        }
        return gou;
    }

    /// <summary>
    /// Only does anything when SHOW_TRACE_TEXT is on. An identical text is ignored, and a different
    /// one is dropped if it comes within TRACE_TIMEOUT of the last change. Example: a message at
    /// t=1.0 is shown, a new one at t=1.3 is dropped, and one at t=1.6 is shown.
    /// </summary>
    public void LogTrace(string msg, bool alwaysChange = false)
    {
        if (MyConfig.getMyConfig().SHOW_TRACE_TEXT)
        {
            TextMeshProUGUI tracer = TraceNotInProdGO.GetComponent<TextMeshProUGUI>();
            if (tracer.text != msg)
            {
                if (alwaysChange || Time.time > TraceChangeTime + TRACE_TIMEOUT)
                {
                    tracer.text = msg;
                    TraceChangeTime = Time.time;
                }
            }
        }
    }
    // method for accessing tutorialPhase
    public bool isTutorialPhase()
    {
        return tutorialPhase;
    }
    public void setTutorialPhase(bool tf)
    {
        tutorialPhase = tf;
    }
    public NetCommunicator getNetCommunicator()
    {
        return netComm;
    }

    // Start is called before the first frame update
    void Start()
    {
        // NetCommunicator is expected on this same GameObject; the two debug buttons start hidden,
        // and automatic login is started through UserManager.
        netComm = gameObject.GetComponent<NetCommunicator>();
        ButtonDeletePlayerPrefsNotInProd.SetActive(false);
        ButtonSolutionNotInProd.SetActive(false);
        myData = MyData.getMyData();
        UserManagerGO.GetComponent<UserManager>().sendLoginAuto();
        MenuContainer mc = MenuContainerGO.GetComponent<MenuContainer>();
    }

    public NetCommunicator getNetComm()
    {
        return netComm;
    }

    /// <summary>
    /// Coroutine that waits the given seconds and then replaces the current scene with "EndScreen".
    /// </summary>
    public IEnumerator quitInFuture(int sec)
    {
        yield return new WaitForSeconds(sec);
        SceneManager.LoadScene("EndScreen", LoadSceneMode.Single);
    }

    /// <summary>
    /// Refreshes whichever status panel the current phase uses: the guide panel in the tutorial,
    /// otherwise the game panel.
    /// </summary>
    public void refreshStatusPanel()
    {
        if (tutorialPhase)
        {
            getGuideStatusPanel().refresh();
        } else
        {
            getGameStatusPanel().refresh();
        }
    }
    /// <summary>
    /// Clamps a wanted move so the rectangle from minCoord to maxCoord keeps covering the screen
    /// edges. Example on x with the screen at -5..5 and a field at -10..10: a wanted dx of 8
    /// becomes Min(8, -5+10=5) = 5, then Max(5, 5-10=-5) = 5, so the left edge stops at the screen
    /// edge. Because Max is applied last, the second bound decides when the rectangle is smaller
    /// than the screen.
    /// </summary>
    public Vector2 correctMovingDeltaCauseOfLimits(Vector2 wantedDelta, Vector3 minCoord, Vector3 maxCoord)
    {
        float dx = Mathf.Max(Mathf.Min(wantedDelta.x, ScreenLeftLowerCornerWorldCoord.x - minCoord.x),
                                    ScreenRightUpperCornerWorldCoord.x - maxCoord.x);
        // The y axis is clamped the same way in two steps: first against the lower screen edge,
        // then against the upper one.
        float dy = Mathf.Min(wantedDelta.y, ScreenLeftLowerCornerWorldCoord.y - minCoord.y);
        dy = Mathf.Max(dy, ScreenRightUpperCornerWorldCoord.y - maxCoord.y);
        return new Vector2(dx, dy);
    }


    // "get" and "set" methods for currentStatus
    public GAME_STATUS getStatus()
    {
        return currentStatus;
    }

    /// <summary>
    /// A repeated status is ignored so prevStatus is not overwritten with the same value; only one
    /// step of history is kept.
    /// </summary>
    public void setStatus(GAME_STATUS stat)
    {
        if (stat == currentStatus) {
            return;
        }
        prevStatus = currentStatus;
        currentStatus = stat;
    }
    // returns true if currentStatus is status s
    public bool statusIs(GAME_STATUS stat)
    {
        return (currentStatus == stat);
    }

    /// <summary>
    /// Leaves prevStatus unchanged, so calling it twice in a row yields the same status both times.
    /// </summary>
    public void restoreStatus()
    {
        currentStatus = prevStatus;
    }

    /// <summary>
    /// Update returns before input handling whenever this is true: in pause, with no status, or in
    /// any ended state.
    /// </summary>
    public bool noGameNow()
    {
        return (currentStatus == GAME_STATUS.PAUSE)
             || (currentStatus == GAME_STATUS.NONE)
             || gameOver();
    }

    // returns true if someone has won or has lost
    public bool gameOver()
    {
        // NO_TASK_GENERATED also counts as ended, so Update shows its message once and then stops
        // handling input.
        return (currentStatus == GAME_STATUS.YOU_LOST)
            || (currentStatus == GAME_STATUS.NO_TASK_GENERATED)
            || (currentStatus == GAME_STATUS.YOU_WON)
            || (currentStatus == GAME_STATUS.GAME_OVER);
    }
    // returns true if someone has NOT won YET AND has NOT lost YET
    public bool inGame()
    {
        return !gameOver();
    }
    // returns true iff there is no actual command list which has to be processed
    public bool outerGame()
    {
        return gameOver();
    }

    private void reCreatePlayField()
    {
        // Base color is set before the objects are recreated, and the count is set after; the
        // 39x39 size is odd, so there is a single center cell.
        fieldMan.setBaseColor(myData.FreeCellColor);
        fieldMan.ReCreateObjects();
        fieldMan.setCount(39, 39);
        fieldMan.setTileGap(0.1f, 0.1f);
        fieldMan.fillAll();
        fieldMan.setColor(myData.FreeCellColor);
        // A two-cell border is made transparent; releases on those cells are rejected in Update,
        // where x and y must be at least 2 and less than size minus 2.
        fieldMan.setBorderColor(2, new Color(0, 0, 0, 0));
    }

    // according desired Screen the y-position has to be between 0
    // and -5, the greater the zoom the higher the y-value
    // it depends linear on the camera zoom
    //
    // when zoom=4 => y=-2.5
    // when zoom=8 => y=-5
    public float getChooseLineYPosition()
    {
        // Linear map from the camera's orthographicSize to the strip's y position. Example: a size
        // of 6 gives (6-8)*2.5/(-4) = 1.25, and 1.25-5 = -3.75. Sizes outside 4..8 extrapolate
        // without clamping.
        float zoom_min = 8;
        float pos_min = -5;
        float zoom_max = 4;
        float pos_max = -2.5f;

        float offsetFromPosMin = (CameraGO.GetComponent<Camera>().orthographicSize - zoom_min) * (pos_max - pos_min) / (zoom_max - zoom_min);

        return offsetFromPosMin + pos_min;
    }
    // every time a new game is created or a newGame is initialized, the possible
    // values usually change
    private void reCreateChooseLine()
    {
        chooseMan.setBaseColor(myData.ChooseCellColor);
        chooseMan.ReCreateObjects();

        // The left border comes from the current number range and is clamped to at least -99; the
        // strip always ends at 100. Example: a border of -10 gives 111 cells with values -10..100,
        // and a start offset of Round(-10*1.5) = -15. A border of 5 gives 96 cells with values
        // 5..100 and an offset of 0.
        int leftBorder = Mathf.Max(-99, MyData.UsedNumbersLeftBorder[myData.usedNumbersIdx]);
        int countCells = 100 - leftBorder + 1;
        int nonNegativeLeftBorder = Mathf.Max(0, leftBorder);
        int startOffsetCount = (int)Mathf.Round((leftBorder - nonNegativeLeftBorder) * COMMON_SCALE_FOR_CHOOSE_LINE);

        chooseMan.setCount(countCells, 1);
        // The start offset is negative only for negative borders, which shifts the strip left by
        // that many scaled units.
        chooseMan.setPosition(startOffsetCount, getChooseLineYPosition(),-1);
        chooseMan.setCommonScale(COMMON_SCALE_FOR_CHOOSE_LINE);
        chooseMan.setTileGap(0.05f, 0.05f);
        chooseMan.fillAll();
        chooseMan.setColor(myData.ChooseCellColor);
        // Cell i gets value leftBorder+i, so values rise from left to right without gaps.
        for (int i = 0; i < countCells; i++)
        {
            chooseMan.get(i, 0).setValue(i + leftBorder);
        }
    }

    /// <summary>
    /// Starts a regular game: it leaves tutorial mode, resets the info panel and menus, and hides
    /// the panels that belong only to the guide.
    /// </summary>
    public void initGame()
    {
        tutorialPhase = false;
        InfosPanelGO.GetComponent<InfosPanel>().InitMe(true);
        InfosPanelGO.SetActive(false);
        MenuContainerGO.GetComponent<MenuContainer>().InitMe(true);
        GuidePanelsGO.SetActive(false);
        initPhase();
    }

    /// <summary>
    /// Starts the tutorial, which keeps the guide panels visible and makes initPhase choose
    /// GameGuide.
    /// </summary>
    public void initTutorial()
    {
        tutorialPhase = true;
        GuidePanelsGO.SetActive(true);
        initPhase();
    }

    /// <summary>
    /// Sets INIT_GAME first so that the check at the end can turn it into START. The data is loaded
    /// before anything reads colors or ranges. The tutorial forces the first number range and saves
    /// it, so the strip built below uses that range.
    /// </summary>
    private void initPhase()
    {
        setStatus(GAME_STATUS.INIT_GAME);
        myData.loadMyData();
        if (isTutorialPhase())
        {
            myData.usedNumbersIdx = 0;
            myData.saveMyData();
        }

        undoButtonGO.GetComponentInChildren<UnityEngine.UI.Text>().text = MyTexts.inst().TextUndo;
        newGameButtonGO.GetComponentInChildren<UnityEngine.UI.Text>().text = MyTexts.inst().TextNewGame;

        // set bgColor of camera (outside the "white" play-area)
        {
            Camera cam = Camera.main;
            cam.clearFlags = CameraClearFlags.SolidColor;
            cam.backgroundColor = myData.BackgroundColor;
        }

        // The prefab is only used to create a field or strip manager when none is assigned; both
        // grids are rebuilt on every phase either way.
        GameObject SpriteBlockManagerPrefab = Resources.Load("Prefabs/SpriteBlockManager") as GameObject;
        Debug.Log("Pref loaded: "+SpriteBlockManagerPrefab);
        
        // prepare move-field
        if (fieldMan == null)
        {
            GameObject newGO = GameObject.Instantiate(SpriteBlockManagerPrefab, this.transform);

            fieldMan = newGO.GetComponent<SpriteBlockManager>();
        }
        reCreatePlayField();
        // prepare choose-line
        if (chooseMan == null)
        {
            GameObject newGO = GameObject.Instantiate(SpriteBlockManagerPrefab, this.transform);

            chooseMan = newGO.GetComponent<SpriteBlockManager>();
        }
        reCreateChooseLine();

        // Top and bottom of the strip: the center y of cell (0,0) plus or minus half its height,
        // where the height is the cell's local y scale times the manager's y scale. Because the
        // strip is one row, a single cell represents them all.
        yLineAboveChoose = chooseMan.get(0,0).transform.position.y + 
                chooseMan.get(0,0).transform.localScale.y * chooseMan.transform.localScale.y / 2;

        yLineBelowChoose = chooseMan.get(0, 0).transform.position.y -
                chooseMan.get(0, 0).transform.localScale.y * chooseMan.transform.localScale.y / 2;
        
        // prepare handElement
        GameObject handPrefab = Resources.Load("Prefabs/SpriteWithText") as GameObject;
        // The drag sprite is created on the first phase only; later phases just reset its
        // position, hide it and recolor it.
        if (draggingGO == null)
        {
            draggingGO = GameObject.Instantiate(handPrefab, this.transform);
        }
        draggingGO.transform.position = new Vector3(0, 0, -2);
        draggingGO.SetActive(false);
        draggingGO.GetComponent<SpriteWithText>().setColor(myData.DraggingCellColor);

        {
            highPanelGO.GetComponent<UnityEngine.UI.Image>().color = myData.HighPanelColor;
            getGuideStatusPanel().changeTextColor();
        }

        // Screen corners are measured after the camera background is set; they serve as the limits
        // for all field movement that follows.
        ScreenLeftLowerCornerWorldCoord = MyUtil.ScreenPosToWorldPos(new Vector3(0, 0, 0));
        ScreenRightUpperCornerWorldCoord = MyUtil.ScreenPosToWorldPos(
                new Vector3(Screen.width, Screen.height,0));

        // Undo and new-game buttons start hidden each phase.
        undoButtonGO.SetActive(false);
        newGameButtonGO.SetActive(false);
        fieldMan.setActive(true);

        chooseMan.setActive(true);


        // The tutorial uses GameGuide with the guide panel. Three game types share GameGeneral
        // with the game panel. Any other type sets no game, shows a message and sets GAME_OVER
        // directly, which leaves prevStatus as it was.
        if (tutorialPhase)
        {
            currentGame = new GameGuide(this);
            guideStatusPanelGO.SetActive(true);
            gameStatusPanelGO.SetActive(false);
        }
        else
        if (myData.typeOfGameIdx == (int)MyData.TYPE_OF_GAME.RANDOMSEED
            || myData.typeOfGameIdx == (int)MyData.TYPE_OF_GAME.NOTARGETVALUE
            || myData.typeOfGameIdx == (int)MyData.TYPE_OF_GAME.FREE_TRAINING) {
            currentGame = new GameGeneral(this);
            guideStatusPanelGO.SetActive(false);
            gameStatusPanelGO.SetActive(true);
        }
        else
            {
                currentGame = null;
                guideStatusPanelGO.SetActive(false);
                gameStatusPanelGO.SetActive(false);
                this.animateBigMessage(MyTexts.inst().TextGameNotImplemented, 6f);
                currentStatus = GAME_STATUS.GAME_OVER;
            }
        // Moves to START and stamps the start time only when the status is still INIT_GAME or
        // START; a GAME_OVER set just above is kept.
        if (GAME_STATUS.INIT_GAME == currentStatus || GAME_STATUS.START == currentStatus) {
                currentStatus = GAME_STATUS.START;
            startGameTs = System.DateTime.Now;
        }
        myData.SessionStatus = MyData.SESSION_STATUS.GAME;
    }

    /**
     * Shows a huge overlay-text moved from "bottom" to "top";
     * nice for new maxint or yoou-lost-messages
     * parameters:
     * -------------------------------------------------
     * - totalTime ...... time in sec for whole movingsequel
     * - changeColor  ... change text color or keep the actual color
     * - cR,cG,cB,(cA) .. new color of Text
     * - xDir,yDir ...... orientation of moving
     * - doDeactivateThen ..continue to show or disappear when moving ends
     * - xLeft    ... [0..1] relative position (relative to screenwidth)
     * - xRight   ... see above
     * - yLow     ... [0..1] relative position (relative to screenheight)
     * - yHigh    ... see above
     * 
     */
    public void animateBigMessage(string txt,
                                    float totalTime=6,
                                    bool changeColor=false,
                                    float cR=1.0f,float cG=1.0f, float cB=1.0f, float cA=1.0f,
                                    int xDir=0,int yDir=1,
                                    bool doDeactivateThen=true,
                                    float xLeft=0.1f, float xRight=0.9f, float yLow=0.4f, float yHigh=0.6f)
    {
        // Shows the text inside the screen fractions xLeft..xRight and yLow..yHigh, recolors it
        // only when asked, and then lets GameObjectUtil move it in direction (xDir, yDir) over
        // totalTime seconds.
        TxtBigMessageGO.SetActive(true);
        TxtBigMessageGO.GetComponent<TextMeshProUGUI>().SetText(txt);
        getGameObjectUtil().setInsetsInScreenParts(TxtBigMessageGO, xLeft, xRight, yLow, yHigh);
        
        if (changeColor)
        {
            TxtBigMessageGO.GetComponent<TextMeshProUGUI>().color = new Color(cR, cG, cB, cA);
        }

        gou.moveObjectAway(TxtBigMessageGO, new Vector2Int(xDir, yDir), totalTime, doDeactivateThen) ;
    }
    /**
     * shortcut for the call of method above
     */
    public void animateBigMessage(string txt, Color c, float totalTime=6f,
                                    int xDir=0, int yDir=1, bool doDeactivateThen=true)
    {
        // Compares the wanted color with the current text color component by component; when they
        // are equal it passes changeColor=false, and the zero color arguments are then ignored.
        // Example: passing Color.red while the text is already red leaves the color alone.
        Color oldColor = TxtBigMessageGO.GetComponent<TextMeshProUGUI>().color;
        if ((oldColor.r == c.r) && (oldColor.g == c.g) && (oldColor.b == c.b) && (oldColor.a == c.a))
        {
            animateBigMessage(txt, totalTime, false, 0, 0, 0, 0, xDir, yDir, doDeactivateThen);
        }
        else
        {
            animateBigMessage(txt, totalTime, true, c.r, c.g, c.b, c.a, xDir, yDir, doDeactivateThen);
        }
    }
    /**
    * shortcut for the call of method above
    */
    public void animateBigMessage(string txt, float xLeft, float xRight, float yLow, float yHigh, 
                                Color c, float totalTime = 6f,
                                int xDir = 0, int yDir = 1, bool doDeactivateThen = true)
    {
        // Same color comparison as the overload above, but the screen-fraction insets are passed
        // through as well.
        Color oldColor = TxtBigMessageGO.GetComponent<TextMeshProUGUI>().color;
        if ((oldColor.r == c.r) && (oldColor.g == c.g) && (oldColor.b == c.b) && (oldColor.a == c.a))
        {
            animateBigMessage(txt, totalTime, false, 0, 0, 0, 0, xDir, yDir, doDeactivateThen,
                xLeft, xRight, yLow, yHigh);
        }
        else
        {
            animateBigMessage(txt, totalTime, true, c.r, c.g, c.b, c.a, xDir, yDir, doDeactivateThen,
                xLeft, xRight, yLow, yHigh);
        }
    }
    /**
     * Absolutely centered playfield, playfieldsize has to be a odd number
     * so there is one single center-field
     */
    public void setPlayFieldToCenter()
    {
        // A one-cell list holding the field center makes setOptimalPositionOfPlayField center the
        // view on that cell.
        List<Vector2Int> importantCells = new List<Vector2Int>();
        importantCells.Add(fieldMan.getCenter());
        setOptimalPositionOfPlayField(importantCells);
    }

    // sets the playfield in a way that all cells in 'importantCellLst'(only field xy-coordinates) 
    // are visible, otherwise the chooseline
    public void setOptimalPositionOfPlayField(List<Vector2Int> importantCellLst)
    {
        // Builds the bounding box of the given cells. With an empty list, the sum of int.MaxValue
        // and int.MinValue is -1, so the frame center becomes (-0.5, -0.5).
        int frameXL = int.MaxValue;
        int frameXH = int.MinValue;
        int frameYL = int.MaxValue;
        int frameYH = int.MinValue;
        foreach (var pos in importantCellLst)
        {
            if (frameXL > pos.x)
            {
                frameXL = pos.x;
            }
            if (frameYL > pos.y)
            {
                frameYL = pos.y;
            }
            if (frameXH < pos.x)
            {
                frameXH = pos.x;
            }
            if (frameYH < pos.y)
            {
                frameYH = pos.y;
            }
        }
        // Center of the box in cell units; it falls halfway between cells when the box spans an
        // even count. Example: cells 19 and 20 give 19.5.
        Vector2 frameCenter = new Vector2((frameXL + frameXH) / 2f, (frameYL + frameYH) / 2f);
        Vector3 leftLowerCornerPF = fieldMan.getLeftLowerCornerWorldCoord();
        Vector3 rightUpperCornerPF = fieldMan.getRightUpperCornerWorldCoord();
        // Maps the cell-unit center into world space by linear interpolation between the field's
        // lower-left and upper-right world corners.
        Vector3 posOfScreenCenter = new Vector3(leftLowerCornerPF.x + (rightUpperCornerPF.x - leftLowerCornerPF.x) * frameCenter.x / fieldMan.getWidth(),
            leftLowerCornerPF.y + (rightUpperCornerPF.y - leftLowerCornerPF.y) * frameCenter.y / fieldMan.getWidth(),
            0);
        // The offset that would put that point at the screen center is clamped so the field still
        // covers the screen, then added to the field's current position.
        Vector3 delta = MyUtil.ScreenPosToWorldPos(new Vector3(Screen.width / 2f, Screen.height / 2f, 0)) - posOfScreenCenter;
        Vector2 correctedDelta = new Vector2(delta.x, delta.y);

        correctedDelta = correctMovingDeltaCauseOfLimits(correctedDelta,
                                fieldMan.getLeftLowerCornerWorldCoord(), 
                                fieldMan.getRightUpperCornerWorldCoord());
        Vector3 oldpos = fieldMan.getPos();
        fieldMan.setPosition(new Vector3(oldpos.x + correctedDelta.x,
                                        oldpos.y + correctedDelta.y,
                                        oldpos.z));
    }

    // sets the playfield in a way that the four center cells of the field are visible
    // (otherwise choose-line
    public void setMiddlePositionOfPlayField()
    {
        List<Vector2Int> importantCells = new List<Vector2Int>();
        int width = fieldMan.getWidth();
        int height = fieldMan.getHeight();
        // Loops over one index per axis for odd sizes and two for even sizes. Example: a width of
        // 39 runs i from 19 to 19, and a width of 40 runs from 19 to 20, so there are one or four
        // cells.
        for (int i = (width - 1) / 2; i <= (width / 2); i++)
        {
            for (int j = (height - 1) / 2; j <= (height / 2); j++)
            {
                importantCells.Add(new Vector2Int(i, j));
            }
        }
        setOptimalPositionOfPlayField(importantCells);
    }
    /*
    * handling with sprites does not work properly, because
    * sprites Prefabs does not contain a collider yet. Instead we get the x/y-values
    * and call getSpriteWithText() for the x/y-fieldelement
    */
    private SpriteWithText findFieldSwtByCoord(Vector3 coord, out Vector3 fieldDelta)
    {
        // Points at or above the lower edge of the high panel, converted with ScreenToWorldPoint,
        // return no cell, so presses on that panel do not select field cells beneath it.
        RectTransform rt = (RectTransform)highPanelGO.transform;

        Vector3[] v = new Vector3[4];
        rt.GetWorldCorners(v);
        Vector3 worldBottomLeft = Camera.main.ScreenToWorldPoint(v[0]);
        Vector3 worldTopLeft = Camera.main.ScreenToWorldPoint(v[1]);
        float yHighPanelDown = Mathf.Min(worldBottomLeft.y, worldTopLeft.y);
        if (coord.y > yHighPanelDown)
        {
            fieldDelta = Vector3.zero;
            return null;
        }

        return fieldMan.findSwtByCoord(coord, out fieldDelta);
    }


    // Update is called once per frame
    void Update()
    {
        // Initialization takes the whole frame; no input is read on that frame.
        if (statusIs(GAME_STATUS.INIT_GAME))
        {            
            initGame();
            return;
        }

        // This runs once: the status then moves on to GAME_OVER, which noGameNow also stops at.
        if (statusIs(GAME_STATUS.NO_TASK_GENERATED))
        {
            setPlayFieldToCenter();
            animateBigMessage(MyTexts.inst().TextImpossibleToGenerateTask,
                                Color.red, 6,
                                0, 1);
            setStatus(GAME_STATUS.GAME_OVER);
        }

        if (noGameNow())
        {
            return;
        }

        // startGame runs once; the status moves to GAME only when startGame left it at START.
        if (statusIs(GAME_STATUS.START))
        {
            currentGame.startGame();
            if (currentStatus == GAME_STATUS.START)
            setStatus(GAME_STATUS.GAME);
        }

        // first actualize "userActionStatus" instance
        {
            // Exactly one of press, release or held is handled per frame, in that priority; when
            // the button is not involved at all, only the right-edge slider check runs.
            userActionStatus.clear();

            bool bMouseDown = Input.GetMouseButtonDown(0);
            bool bMouseDrag = Input.GetMouseButton(0);
            bool bMouseUp = Input.GetMouseButtonUp(0);
            Vector3 Mousepos = Input.mousePosition;

            //handle MouseInput !
            bool twoFingers = false;
            Vector3 Finger2pos = Vector2.zero;

            // The strip is tested first, and the field only when no strip cell was hit and the
            // pointer is at least 50 pixels from the right edge, which keeps that edge for the
            // size slider.
            if (bMouseDown)
            {
                downMouseCoord = Camera.main.ScreenToWorldPoint(new Vector3(Mousepos.x, Mousepos.y, 0));
                curChooseSwt = chooseMan.findSwtByCoord(downMouseCoord, out curChooseDelta);
                if (curChooseSwt == null)
                {
                    // for more Informations see "findFieldSwtByCoord()"
                    if (Mousepos.x < Screen.width - 50)
                    {
                        curFieldSwt = findFieldSwtByCoord(downMouseCoord, out curFieldDelta);
                        if (curFieldSwt != null)
                        {
                            // Position and corner bounds are stored at the press so every drag
                            // frame computes the field position from the same base.
                            clickFieldManPos = fieldMan.transform.position; // get Pos of FieldMan (all Sprites have the same coordiantes)
                            clickFieldManMinPos = fieldMan.getLeftLowerCornerWorldCoord();
                            clickFieldManMaxPos = fieldMan.getRightUpperCornerWorldCoord();
                            fieldMoveAllowed = true;

                            this.userActionStatus.mouseStatus = UserActionStatus.MOUSE_STATUS.MOUSE_DOWN_PLAY_FIELD;
                            // The reported cell uses the sprite's x and y attributes, so it is in
                            // field coordinates rather than world coordinates.
                            this.userActionStatus.clickedPlayField = new Vector2Int(curFieldSwt.getIntAttr("x"),
                                                                                          curFieldSwt.getIntAttr("y"));
                        }
                        else
                        {
                            this.userActionStatus.mouseStatus = UserActionStatus.MOUSE_STATUS.MOUSE_DOWN_NOTHING;
                        }
                    }
                }
                else
                {
                    // A strip press records the strip's x for scrolling and reports the pressed
                    // value.
                    clickChooseManX = chooseMan.transform.position.x;
                    chooseMoveAllowed = true;
                    userActionStatus.mouseStatus = UserActionStatus.MOUSE_STATUS.MOUSE_DOWN_CHOOSE_STRIPE;
                    userActionStatus.clickedValue = curChooseSwt.getValue();
                }
            }
            else if (bMouseUp)
            {
                Vector3 mouseUpCoord = Camera.main.ScreenToWorldPoint(new Vector3(Mousepos.x, Mousepos.y, 0));
                if (mouseUpCoord.y > yLineAboveChoose)
                {
                    // The pointer is shifted by curChooseDelta, so the drop lands on the cell
                    // under the dragged sprite. Example on a 39-wide field: only x and y from 2 to
                    // 36 are accepted.
                    SpriteWithText upFieldSwt = findFieldSwtByCoord(mouseUpCoord - curChooseDelta, out Vector3 mouseUpDelta);
                    if (upFieldSwt != null)
                    {
                        int x = upFieldSwt.getIntAttr("x");
                        int y = upFieldSwt.getIntAttr("y");
                        if ((x >= 2) && (x < fieldMan.getWidth() - 2)
                            && (y >= 2) && (y < fieldMan.getHeight() - 2))
                        {
                            if (curChooseSwt != null)
                            {
                                // The value is only set here when a strip cell was held during the
                                // gesture.
                                userActionStatus.clickedValue = curChooseSwt.getValue();
                            }
                            userActionStatus.mouseStatus = UserActionStatus.MOUSE_STATUS.MOUSE_UP_PLAY_FIELD;
                            userActionStatus.clickedPlayField = new Vector2Int(x, y);
                        }
                        else
                        {
                            userActionStatus.mouseStatus = UserActionStatus.MOUSE_STATUS.MOUSE_UP_NOTHING;
                        }
                    }
                    else
                    {
                        userActionStatus.mouseStatus = UserActionStatus.MOUSE_STATUS.MOUSE_UP_NOTHING;
                    }
                }
                else
                {
                    SpriteWithText upChooseSwt = chooseMan.findSwtByCoord(mouseUpCoord, out curChooseDelta); // first call mouse_up and then mouse_down!
                    if (upChooseSwt != null)
                    {
                        userActionStatus.mouseStatus = UserActionStatus.MOUSE_STATUS.MOUSE_UP_CHOOSE_STRIPE;
                        userActionStatus.clickedValue = upChooseSwt.getValue();
                    }
                    else
                    {
                        userActionStatus.mouseStatus = UserActionStatus.MOUSE_STATUS.MOUSE_UP_NOTHING;
                    }
                }

                // A release ends every gesture: the drag sprite is hidden, the picked cells are
                // cleared, and the slider's start value is rebased.
                draggingGO.SetActive(false);
                curChooseSwt = null;
                curFieldSwt = null;
                fieldMoveAllowed = false;
                fieldResizeAllowed = false;
                StartSliderValue = CurSliderValue;
                chooseMoveAllowed = false;
            }
            else if (bMouseDrag)
            {
                Vector3 curBeingMovedToCoord = Camera.main.ScreenToWorldPoint(new Vector3(Mousepos.x, Mousepos.y, 0));

                // Dragging a strip cell above the strip shows draggingGO with the cell's text and
                // locks strip scrolling for the rest of the gesture. Inside the strip band the
                // strip scrolls horizontally by the pointer's x travel since the press. Below the
                // strip the pick is dropped.
                if (curChooseSwt != null)
                {
                    if (curBeingMovedToCoord.y > yLineAboveChoose)
                    {
                        draggingGO.GetComponent<SpriteWithText>().setText(curChooseSwt.getText());
                        draggingGO.transform.position = new Vector3(curBeingMovedToCoord.x,
                                                                     curBeingMovedToCoord.y,
                                                                     -2) - curChooseDelta;
                        draggingGO.SetActive(true);
                        chooseMoveAllowed = false;
                    }
                    else
                    {
                        draggingGO.SetActive(false);
                        if (curBeingMovedToCoord.y < yLineBelowChoose)
                        {
                            curChooseSwt = null;
                            chooseMoveAllowed = false;
                        }
                        else
                        {
                            if (chooseMoveAllowed)
                            {
                                // we will never reach centerfield, so it'll be ok
                                chooseMan.transform.position = new Vector3(clickChooseManX + curBeingMovedToCoord.x - downMouseCoord.x,
                                                                      chooseMan.transform.position.y,
                                                                      chooseMan.transform.position.z);
                            }
                        }
                    }
                }
                else // if (curSwt != null) == False
                {
                    // moving the field when clicking on empty place only works
                    // when the field is bigger than the screen
                    if (fieldMoveAllowed)
                    { 
                        if (twoFingers)
                        { 
                            downFinger2Coord = Camera.main.ScreenToWorldPoint(new Vector3(Finger2pos.x, Finger2pos.y, 0));
                            downMouseCoord = Camera.main.ScreenToWorldPoint(new Vector3(Mousepos.x, Mousepos.y, 0));
                            userActionStatus.mouseStatus = UserActionStatus.MOUSE_STATUS.FINGER2_DOWN_PLAY_FIELD;
                            fieldResizeAllowed = true;
                            fieldMoveAllowed = false;
                        }
                        else
                        {
                            // The offset from the press point is clamped against the bounds taken
                            // at the press and applied to the press-time position, so the field
                            // follows the pointer without drifting.
                            Vector2 delta = new Vector2(curBeingMovedToCoord.x - downMouseCoord.x, curBeingMovedToCoord.y - downMouseCoord.y);

                            Vector2 correctedDelta = correctMovingDeltaCauseOfLimits(delta, clickFieldManMinPos, clickFieldManMaxPos);
                            fieldMan.transform.position = new Vector3(clickFieldManPos.x + correctedDelta.x,
                                                                      clickFieldManPos.y + correctedDelta.y,
                                                                      fieldMan.transform.position.z);
                        }
                    }
                    else if (fieldResizeAllowed)
                    {
                        // we use the max distance (x or y)
                        float delta = Math.Max(Math.Abs(downMouseCoord.x - downFinger2Coord.x),
                                           Math.Abs(downMouseCoord.y - downFinger2Coord.y));

                        Vector3 curFinger2Coord = Camera.main.ScreenToWorldPoint(new Vector3(Finger2pos.x, Finger2pos.y, 0));
                        float curDelta = Math.Max(Math.Abs(curBeingMovedToCoord.x - curFinger2Coord.x),
                                               Math.Abs(curBeingMovedToCoord.y - curFinger2Coord.y));
                        if (delta == 0)
                        {
                            delta = 1;
                        }
                        float SliderDelta = (float)(Math.Log(curDelta / delta)) * TWO_FINGER_RESIZING_LOGFACTOR;
                        CurSliderValue = StartSliderValue + SliderDelta;
                        if (CurSliderValue < 0.01f)
                        {
                            CurSliderValue = 0;
                        }
                        if (CurSliderValue > 1)
                        {
                            CurSliderValue = 1;
                        }
                        getGameObjectUtil().changeCameraDistance(CurSliderValue);
                    }
                }
            }
            else // right side of screen (we can't use first case in "Update()"-method
                // because this should't work if the game is over !
            {
                // With no button activity, a pointer within 5 pixels of the right edge and in the
                // middle half of the height shows the size slider. Example: with a height of 800,
                // y must be between 200 and 600.
                if (Mousepos.x >= Screen.width - 5)
                {
                    if (Mousepos.y >= Screen.height / 4)
                    {
                        if (Mousepos.y <= Screen.height * 3 / 4)
                        {
                            SizeChangeSliderGO.GetComponent<SizeChangeSlider>().setActive(true);
                        }
                    }
                }
            }
        }

        // The game logic runs after input so it sees this frame's userActionStatus.
        if (currentGame != null)
        {
            currentGame.refresh();
        }

    }

    public void destroyPlayField()
    {
        fieldMan.DestroyOldObjects();
    }

    /// <summary>
    /// Toggles the solution text; the text is only fetched from the game when it is being shown.
    /// </summary>
    public void showSolution()
    {
        if (TxtSolutionTextDeleteInProductionGO.activeSelf)
        {
            TxtSolutionTextDeleteInProductionGO.SetActive(false);
        }
        else
        {
            TxtSolutionTextDeleteInProductionGO.SetActive(true);
            TxtSolutionTextDeleteInProductionGO.GetComponent<TextMeshProUGUI>().text = currentGame.getSolutionString();
        }
    }

    public void ClickDeleteAllPrefs()
    {
        // Deletes every PlayerPrefs key of the application and confirms this with the big message.
        PlayerPrefs.DeleteAll();
        animateBigMessage("all Prefs deleted", 5f);
    }

    public void UndoLastMove()
    {
        currentGame.undo();
    }

    public void sendFeedBack()
    {
        // Starts the coroutine so the network wait does not block the frame.
        StartCoroutine(sendFeedBackCOR());
    }

    private IEnumerator sendFeedBackCOR()
    {
        UnityEngine.UI.Text feedbackText = InputFieldFeedBackTextGO.GetComponent<UnityEngine.UI.Text>();
        string fdbText = feedbackText.text;
        // The feedback text is wrapped as JSON, and that JSON string is sent as the value of
        // fdb_text_json.
        Dictionary<string, object> logData = new Dictionary<string, object>();
        logData.Add("text", fdbText);
        string logDataJson = MyJsonUtil.ToJson(logData);
        Dictionary<string, object> jData = new Dictionary<string, object>();
        jData.Add("fdb_text_json", logDataJson);
        int commHandler = netComm.callRemoteFunction("feedback", jData);

        // close InfosPanel (where message was taken from)
        InfosPanelGO.GetComponent<InfosPanel>().ClickBack();

        // The info panel closes right after the request is sent; polling every 0.3 seconds waits
        // at least once even if the call already finished.
        do
        {
            yield return new WaitForSeconds(0.3f);
        } while (netComm.getStatus(commHandler) == NetCommunicator.COMM_STATUS.SENDING);

        // On success the input text is cleared; on failure it is kept. The handle is closed and
        // the menus are closed in both cases.
        if (netComm.getStatus(commHandler) != NetCommunicator.COMM_STATUS.OK)
        {
            animateBigMessage(MyTexts.inst().TextErrorWhileSendingMessage, 6f);
        }
        else
        {
            animateBigMessage(MyTexts.inst().TextMessageWasSent, 6f);
            feedbackText.text = "";
        }

        netComm.Close(commHandler);
        closeAllMenues();
    }

    /// <summary>
    /// Closing the menus also restores the status that was current before the last status change.
    /// </summary>
    public void closeAllMenues()
    {
        Debug.Log("Controller.closeAllMenues()...");
        // close InfoPanel
        MenuContainerGO.GetComponent<MenuContainer>().closeAllMenus(true);
        InfosPanelGO.SetActive(false);
        restoreStatus();
        Debug.Log("Status restored, current_status: " + currentStatus + ", prev-status:" + prevStatus);
    }

    public void updateScoreByResponse(int handler)
    {
        StartCoroutine(corUpdateScoreByResponse(handler));
    }

    /// <summary>
    /// Polls every 0.3 seconds until the call leaves SENDING, and closes the handle whether or not
    /// the call succeeded.
    /// </summary>
    private IEnumerator corUpdateScoreByResponse(int handler)
    {
        NetCommunicator.COMM_STATUS stat;
        do
        {
            yield return new WaitForSeconds(0.3f);
            stat = netComm.getStatus(handler);
        }
        while (stat == NetCommunicator.COMM_STATUS.SENDING);
        // On failure nothing is shown.
        if (stat == NetCommunicator.COMM_STATUS.OK)
        {
            // The response's DATA map is expected to hold total_score and score; both are parsed
            // from their string form into myData.
            Dictionary<string, object> dict = (Dictionary<string, object>)netComm.getResponse(handler)["DATA"];
            myData.currentScore = Int32.Parse(dict["total_score"].ToString());
            myData.lastGameScore = Int32.Parse(dict["score"].ToString());
            Debug.Log("scores: " + myData.currentScore + ", " + myData.lastGameScore);

            // The big message is hidden so the flying coins showing the gained score are not
            // covered.
            TxtBigMessageGO.SetActive(false);
            StartCoroutine(flyCoinsWithScore("+" + myData.lastGameScore));
        }
        netComm.Close(handler);
    }

    private IEnumerator flyCoinsWithScore(string txt)
    {
        coinsTextGO.GetComponent<TextMeshProUGUI>().SetText(txt);
        coinsGO.SetActive(true);
        // The coins start in a small centered box at 0.47..0.53 by 0.46..0.54 of the screen and
        // move towards the upper right for 4 seconds; the game panel is refreshed 1.6 seconds in.
        getGameObjectUtil().setInsetsInScreenParts(coinsGO, 0.47f, 0.53f, 0.46f, 0.54f);
        gou.moveObjectAway(coinsGO, new Vector2Int(1, 1), 4, true);
        yield return new WaitForSeconds(1.6f);
        getGameStatusPanel().refresh();
    }
    /// <summary>
    /// Sends a logout and polls every 0.2 seconds. With thenLogout set, it waits for whatever is
    /// left of sec after the network time and then quits. Example: with sec 3 and a call that took
    /// 1.2 seconds, it waits 1.8 seconds. With thenLogout false, it only sends the logout.
    /// </summary>
    public IEnumerator LogLogout(float sec = 0, bool thenLogout=true)
    {
        Debug.Log("LogLogout, sec:"+sec+" ,thenLogout:"+thenLogout);
        double startTime = MyUtil.TimeInSec();
        NetCommunicator nc = getNetComm();
        int hdl = nc.callRemoteFunction("logout", null);
        while (nc.getStatus(hdl) == NetCommunicator.COMM_STATUS.SENDING)
        {
            yield return new WaitForSeconds(0.2f);
        }
        Debug.Log("LogLogout2");
        double endTime = MyUtil.TimeInSec();
        if (thenLogout)
        {
            if (sec > 0)
            {
                float secToWait = Mathf.Max(0, sec - (float)(endTime - startTime));
                if (secToWait > 0)
                {
                    yield return new WaitForSeconds(secToWait);
                }
            }
            Debug.Log("LogLogout3");
            Application.Quit();
        }
    }

    public void sendLogin()
    {
        Debug.Log("ArCon-GameController.sendLogin()");
        // Login, logout and registration are all handled by the UserManager component on
        // UserManagerGO.
        UserManagerGO.GetComponent<UserManager>().sendLoginManual();
    }

    public void sendLogout()
    {
        UserManagerGO.GetComponent<UserManager>().sendLogout();
    }

    public void sendRegister()
    {
        UserManagerGO.GetComponent<UserManager>().sendRegister();
    }
}
