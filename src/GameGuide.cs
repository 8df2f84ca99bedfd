/*
 * Runs an interactive tutorial as a state machine driven by refresh(), which switches on the phase
 * and subPhase counters held by the GuideObjectManager (gom). Each step shows or hides guide
 * objects, places numbers on the play field through setElementsOnField and setElementsWithOffset,
 * then either starts a timer with gou.sleep or waits for a user action read from
 * ctr.userActionStatus, and increments subPhase. A timed step is always followed by a waiting step
 * that advances only once gou.checkEndOfSleep reports the stored handle finished. At the end of a
 * phase allowNextPhase is called on gom. The constructor must run before startGame, which resets
 * both counters to zero.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

class GameGuide : AbstractGame {

  /// <summary>
  /// Colour of the "correct" big message in the interactive steps. Unlike the three colours below
  /// it, this one is not readonly.
  /// </summary>
  public static Color colorForMessageCorrect = new Color(0, 0.8f, 0);
  /// <summary>
  /// Pastel cell colours: HELL_GREEN marks cells to be filled and valid examples, HELL_RED marks
  /// counter-examples and cells that may not be set in phases 3 and 6.
  /// </summary>
  public static readonly Color HELL_GREEN = new Color(0.7f, 1, 0.6f);
  public static readonly Color HELL_BLUE = new Color(0.8f, 0.8f, 1);
  public static readonly Color HELL_RED = new Color(1f, 0.7f, 0.7f);
  /// <summary>
  /// Used both as the duration passed to animateBigMessage and as the sleep length of many steps,
  /// so changing it changes the pacing of the whole guide.
  /// </summary>
  public const float BIG_MESSAGE_ANIMATION_TIME = 2.5f;
  public const float STANDARD_SLEEP_TIME_SEC_FACTOR = 1f;

  /// <summary>
  /// All four references are filled by initGame. ctr supplies fieldMan, chooseMan and
  /// userActionStatus, which every phase uses.
  /// </summary>
  ArithmeticConstructorGameController ctr;
  MyData myData;
  GameObjectUtil gou;
  GuideObjectManager gom;

  /// <summary>
  /// catStartPositionMinX has no initialiser and so starts at 0. All eight values are screen
  /// fractions passed to setInsetsInScreenParts in phase 0, step 2.
  /// </summary>
  float catStartPositionMinX, catStartPositionMaxX = 0.3f, catStartPositionMinY = 0.15f, catStartPositionMaxY = 0.5f;
  float welcomeStartPositionMinX = 0.05f, welcomeStartPositionMaxX = 0.95f, welcomeStartPositionMinY = 0.5f, welcomeStartPositionMaxY = 0.7f;

  /*
  * save for later re-use inside the game: the coordinates and expected results for the points in the field, which the user have to fill.
  * 
  * fld0 expect: -5, field coordinates: playFieldOffset.x + 5, playFieldOffset.y + 0
  * fld1 expect: 4, expect: playFieldOffset.x + 3, playFieldOffset.y + 2.
  */
  Vector2Int fld0Coord, fld1Coord;
  int fld0ExpectedValue, fld1ExpectedValue;
  /// <summary>
  /// Cell objects at fld0Coord and fld1Coord, fetched once in phase 2, step 8. Step 9 reads their
  /// values back to decide whether the task is solved.
  /// </summary>
  SpriteWithText swt0, swt1;

  /*
  * offset for current show-field centers on the field and can differ from standard position (0, 0)
  */
  Vector2Int triplesOffset;

  /// <summary>
  /// Open answers of the phase 4 task as (x, y, expected value) in absolute field coordinates. An
  /// entry is removed once answered, and an empty list means the task is solved.
  /// </summary>
  List<Vector3Int> tripleToCheckAndSetLst = new List<Vector3Int>();

  /// <summary>
  /// Refreshed from ctr.userActionStatus by each interactive step of phase 5. Phase 2, step 9
  /// declares a local of the same name, which hides this field there.
  /// </summary>
  UserActionStatus uas;

  /*
  * temporary variable to handle game stages, counts sleep-time-slices, not mixing with this.phase and this.subPhase
  */
  private int tHdl;

  /// <summary>
  /// initGame runs here, so ctr must already hold the guide object manager and the GameObjectUtil
  /// GameObjects.
  /// </summary>
  public GameGuide(ArithmeticConstructorGameController aCtr) {
    this.ctr = aCtr;
    this.initGame();
  }

  private void initGame() {
    // The play field is centred first; only then are the shared data and the two helper components
    // fetched. Unity's GetComponent yields null when the component is missing.
    this.ctr.setMiddlePositionOfPlayField();

    this.myData = MyData.getMyData();

    this.gom = this.ctr.guideObjectManagerGO.GetComponent<GuideObjectManager>();
    this.gou = this.ctr.GameObjectUtilGO.GetComponent<GameObjectUtil>();
  }


  /*
  * Starts the game after starting the program, not possible earlier because configuration dialog of main gama has to work completely before. 
  * */
  public override void startGame() {

    // Sets allowedPhase, phase and subPhase to 0, so the next refresh starts at phase 0, step 0.
    // subPhase is assigned after setPhase, so it ends at 0 whatever setPhase does to it.
    Debug.Log("GUIDE STARTED");
    
    this.gom.allowedPhase = 0;
    this.gom.setPhase(0);
    this.gom.subPhase = 0;
    this.gom.HighGuidePanelGO.SetActive(true);
  }

  /* global helper method:
  * optionally cleans up the game field and then locates the values of the given vectors as valuable elements
  * in the game field. compare with next helper method 'setElementsWithOffset()'
  * @param vppX, vppY: screen part at which the given elements are located
  * @param vect: x- and y-portion are used as position, z is the value to be placed in the game field
  * */
  private Vector2Int setElementsOnField(bool doCleanup, float vppX, float vppY, Color c, params Vector3Int[] vect) {

    // With doCleanup false, the new cells are added to whatever is already on the field. Phases 6
    // and 7 rely on this to show two examples side by side.
    if (doCleanup) {
      this.ctr.fieldMan.Cleanup();
    }

    // The params array is copied into a List because fieldMan takes a List. The returned
    // Vector2Int is the field origin that callers pass as the offset to setElementsWithOffset, so
    // later cells line up with these.
    List<Vector3Int> lst = new List<Vector3Int>();
    foreach (Vector3Int element in vect) {
      lst.Add(element);
    }

    return this.ctr.fieldMan.setValuesAndColorFromScreenPart(vppX, vppY, lst, c);
  }

  /*
  * This helper method locates the given values with adding one given offset. Normally that is the playing field start position.
  * The origins of the modules to be represented are moved so that the users have to move the mouse and well-defined large distances
  * on the screen.
  * */
  private void setElementsWithOffset(bool doCleanup, int offsetX, int offsetY, Color c, params Vector3Int[] vect) {

    // Copies the params array into a List and hands it to fieldMan together with the offset. The x
    // and y of each vector are relative to that offset, and z is the cell value.
    List<Vector3Int> lst = new List<Vector3Int>();
    foreach (Vector3Int element in vect) {
      lst.Add(element);
    }
    this.ctr.fieldMan.setValuesAndColorFromPos(offsetX, offsetY, lst, c);
  }

  /**
   * Locate and position the schema showing game's plus rules (x+y=result).
   * @param plsSchmGO: GameObject is the schema.
   * @param anchorMin: Vector2 has defined position of schema bottom left.
   * 
   * The position is moved and corrected to a spot next to the given vector.
   * This can be done by locatinig the GO in its new position (spot has to be defined) and reading out the world coordinates.
   */
  private void correctPlusSchemaPosition(GameObject plsSchmGO, Vector2 anchorMin) {

    // Only logs the incoming anchor; the position itself is computed below.
    Debug.Log("oldVpp:" + anchorMin.x + ";" + anchorMin.y);

    /*
    * bottom left point of schema to be moved away from outer left bottom corner into the middle
    */
    Vector2Int swtCoord = this.ctr.fieldMan.findSwtCoordOfViewPortPoint(anchorMin.x, anchorMin.y);
    Debug.Log("Cell-Coordinates: " + swtCoord.x + ";" + swtCoord.y);

    /*
    * get the GO of the left-bottom-cell over which the bottom-left-corner of the description GO should be placed after shift
    */
    Transform swtTrSchmBottomLeft = this.ctr.fieldMan.get(swtCoord).gameObject.GetComponent<Transform>();

    /*
    * get the GO of the right-top-cell next to which the top-right-corner of the description GO should be positioned after shift
    */
    Transform swtTrDestTopRight = this.ctr.fieldMan.get(swtCoord.x - 1, swtCoord.y - 1).gameObject.GetComponent<Transform>();

    // move origin (bottom left corner) of GuideObjGO over swtCoord.swtTrSchmBottomLeft
    Vector3 v3OriginBottomLeftVpp = Camera.main.WorldToViewportPoint(swtTrSchmBottomLeft.position);
    // move destination (top right corner) over swtTrDestTopRight
    Vector3 v3DestTopRightVpp = Camera.main.WorldToViewportPoint(swtTrDestTopRight.position);

    // correct the shift (trying to show GO in middle of two cells)
    RectTransform rt = plsSchmGO.GetComponent<RectTransform>();
    // anchorMin takes the viewport point of the cell at swtCoord (its z is dropped when it becomes
    // a Vector2). anchorMax = dest + 7·(origin − dest) = origin + 6·(origin − dest). Example:
    // origin x 0.40, dest x 0.38 gives 0.38 + 7·0.02 = 0.52. When the cell at (x−1, y−1) lies one
    // step below and left, the schema spans six cell steps in each direction.
    rt.anchorMin = v3OriginBottomLeftVpp;
    rt.anchorMax = new Vector2(
      v3DestTopRightVpp.x + 7 * (v3OriginBottomLeftVpp.x - v3DestTopRightVpp.x),
      v3DestTopRightVpp.y + 7 * (v3OriginBottomLeftVpp.y - v3DestTopRightVpp.y));
  }

  /// <summary>
  /// Each call performs one step of the current phase. Timed steps come in pairs: one step acts,
  /// starts gou.sleep and increments subPhase, and the next polls checkEndOfSleep(tHdl) and
  /// increments only when it returns true. Steps past a phase's last case fall into default, which
  /// does nothing except in phase 6. Phase 0, step 8 and phase 7, step 12 do not increment, so they
  /// repeat on every call until gom changes the phase.
  /// </summary>
  public override void refresh() {

    switch (this.gom.phase) {
    // ... welcome...
    case 0:

      switch (this.gom.subPhase) {
      default:
        // do nothing
        break;
      case 0:

        // Clears the screen for the welcome animation: field, number chooser, cat and play-field
        // text are hidden, then there is a 0.3 s pause.
        this.ctr.fieldMan.setActive(false);
        this.ctr.chooseMan.setActive(false);

        this.gom.catGO02.SetActive(false);

        this.gom.thisIsAPlayFieldTxt00GO.SetActive(false);

        tHdl = this.gou.sleep(0.3f);
        this.gom.subPhase++;
        break;
      case 1:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 2:

        this.gom.catGO02.SetActive(true);
        this.gom.welcomeTxt01GO.SetActive(true);

        // Places the cat in the screen band x 0 to 0.3, y 0.15 to 0.5, and the welcome text in x
        // 0.05 to 0.95, y 0.5 to 0.7.
        this.gou.setInsetsInScreenParts(this.gom.catGO02, this.catStartPositionMinX, this.catStartPositionMaxX, this.catStartPositionMinY, this.catStartPositionMaxY);
        this.gou.setInsetsInScreenParts(this.gom.welcomeTxt01GO, this.welcomeStartPositionMinX, this.welcomeStartPositionMaxX, this.welcomeStartPositionMinY, this.welcomeStartPositionMaxY);

        tHdl = this.gou.sleep(2f);
        this.gom.subPhase++;
        break;
      case 3:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 4:

        // Moves the cat out along (−1, 0) and the welcome text along (0, 1). The 2 s sleep gives
        // both moves time before the play field appears.
        this.gou.moveObjectAway(this.gom.catGO02, new Vector2Int(-1, 0), 7.5f, true);
        this.gou.moveObjectAway(this.gom.welcomeTxt01GO, new Vector2Int(0, 1), 5f, true);
        tHdl = this.gou.sleep(2f);
        this.gom.subPhase++;
        break;
      case 5:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 6:

        this.gom.thisIsAPlayFieldTxt00GO.SetActive(true);

        // The field is cleaned before it is activated, so no numbers left from earlier are shown
        // with the play-field text.
        this.ctr.fieldMan.Cleanup();
        this.ctr.fieldMan.setActive(true);
        tHdl = this.gou.sleep(GameGuide.BIG_MESSAGE_ANIMATION_TIME);
        this.gom.subPhase++;
        break;
      case 7:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 8:

        // subPhase is not incremented here, so allowNextPhase is called again on every refresh
        // while phase 0 stays current.
        this.gom.allowNextPhase();
        break;
      }
      break;
    // ... start config seed ...
    case 1:

      switch (this.gom.subPhase) {
      default:
        // do nothing
        break;
      case 0:

        this.ctr.fieldMan.setActive(true);
        this.ctr.chooseMan.setActive(false);

        this.gom.thisIsAStartConfigSeedTxt10GO.SetActive(true);
        this.gom.thereCanBeVariousSeedTxt11GO.SetActive(false);

        // A 2×2 block of ones centred at screen point (0.5, 0.5) in the seed colour. Each
        // following seed step passes doCleanup true, so only one seed variant is visible at a
        // time.
        this.setElementsOnField(true, 0.5f, 0.5f, myData.SeedCellColor, new Vector3Int(0, 0, 1), new Vector3Int(0, 1, 1), new Vector3Int(1, 0, 1), new Vector3Int(1, 1, 1));

        tHdl = this.gou.sleep(2.1f);
        this.gom.subPhase++;
        break;

      case 1:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 2:

        this.gom.thisIsAStartConfigSeedTxt10GO.SetActive(false);
        this.gom.thereCanBeVariousSeedTxt11GO.SetActive(true);

        // Second seed variant: (0,0)=1, (0,1)=2, (1,0)=2. Steps 4, 6 and 8 draw further variants
        // the same way, 1.5 s apart.
        this.setElementsOnField(true, 0.5f, 0.5f, myData.SeedCellColor, new Vector3Int(0, 0, 1), new Vector3Int(0, 1, 2), new Vector3Int(1, 0, 2));
        tHdl = this.gou.sleep(1.5f);
        this.gom.subPhase++;
        break;
      case 3:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 4:

        this.setElementsOnField(true, 0.5f, 0.5f, myData.SeedCellColor, new Vector3Int(1, 1, 3), new Vector3Int(0, 1, 1), new Vector3Int(1, 0, -1));
        tHdl = this.gou.sleep(1.5f);
        this.gom.subPhase++;
        break;
      case 5:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 6:

        this.setElementsOnField(true, 0.5f, 0.5f, myData.SeedCellColor, new Vector3Int(0, 0, 0), new Vector3Int(1, 1, 1), new Vector3Int(-1, 1, 1), new Vector3Int(0, 2, 2));
        tHdl = this.gou.sleep(1.5f);
        this.gom.subPhase++;
        break;
      case 7:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 8:

        this.setElementsOnField(true, 0.5f, 0.5f, myData.SeedCellColor, new Vector3Int(0, 0, 1), new Vector3Int(1, 1, 0), new Vector3Int(1, 2, 1), new Vector3Int(2, 1, 2));
        tHdl = this.gou.sleep(1.5f);
        this.gom.subPhase++;
        break;
      case 9:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 10:

        // Unlike phase 0, subPhase is incremented after allowNextPhase, so it runs once and later
        // calls fall into default.
        this.gom.allowNextPhase();
        this.gom.subPhase++;
        break;
      }
      break;
    // ... add new numbers ...
    case 2:

      switch (this.gom.subPhase) {
      default:
        // do nothing
        break;
      case 0:

        this.ctr.fieldMan.setActive(true);
        // The chooser stays hidden until step 2, where the text pointing at it appears.
        this.ctr.chooseMan.setActive(false);
        
        // Only the first text starts visible. The others are switched on step by step and stay
        // visible until step 10, which hides three of them.
        this.gom.canAddNewNumbersTxt211GO.SetActive(true);
        this.gom.toDoItPullThemFromHereTxt212GO.SetActive(false);
        this.gom.theseAreNegativeNumbersTxt22GO.SetActive(false);
        this.gom.ifNeedMoveTheStripeTxt23GO.SetActive(false);
        this.gom.task1Img20GO.SetActive(false);

        this.ctr.fieldMan.Cleanup();

        tHdl = this.gou.sleep(GameGuide.BIG_MESSAGE_ANIMATION_TIME);
        this.gom.subPhase++;
        break;

      case 1:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 2:

        this.gom.canAddNewNumbersTxt211GO.SetActive(false);
        this.gom.toDoItPullThemFromHereTxt212GO.SetActive(true);
        
        this.ctr.chooseMan.setActive(true);

        tHdl = this.gou.sleep(GameGuide.BIG_MESSAGE_ANIMATION_TIME);
        this.gom.subPhase++;
        break;
      case 3:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 4:

        this.gom.theseAreNegativeNumbersTxt22GO.SetActive(true);
        tHdl = this.gou.sleep(GameGuide.BIG_MESSAGE_ANIMATION_TIME);
        this.gom.subPhase++;
        break;
      case 5:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 6:

        this.gom.ifNeedMoveTheStripeTxt23GO.SetActive(true);
        tHdl = this.gou.sleep(2.8f);
        this.gom.subPhase++;
        break;
      case 7:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 8:

        this.gom.task1Img20GO.SetActive(true);

        // AddMinus-task with combination of color definition and operator-point-location-movement
        Vector2Int vec = this.setElementsOnField(true, 0.5f, 0.5f, HELL_GREEN, new Vector3Int(5, 0, int.MinValue));
        this.setElementsWithOffset(true, vec.x, vec.y, new Color(0f, 0.75f, 1f), new Vector3Int(3, 2, int.MinValue));
        // Targets are vec + (5, 0) expecting −5 and vec + (3, 2) expecting 4. Example: vec = (10,
        // 4) gives (15, 4) and (13, 6).
        this.fld0Coord = new Vector2Int(vec.x + 5, vec.y);
        this.fld0ExpectedValue = -5;
        this.swt0 = this.ctr.fieldMan.get(this.fld0Coord);
        this.fld1Coord = new Vector2Int(vec.x + 3, vec.y + 2);
        this.fld1ExpectedValue = 4;
        this.swt1 = this.ctr.fieldMan.get(this.fld1Coord);

        this.gom.subPhase++;
        break;

      case 9:

        // Runs on every refresh until solved. A clicked value that equals the expected value at
        // the matching cell writes that value into the cell and shows the correct message. Any
        // other click changes nothing.
        UserActionStatus uas = this.ctr.userActionStatus;

        if (uas.clickedValue == this.fld0ExpectedValue && uas.clickedPlayField.Equals(this.fld0Coord)) {
          this.swt0.setValue(this.fld0ExpectedValue);
          this.ctr.animateBigMessage(MyTexts.inst().TextCorrect, GameGuide.colorForMessageCorrect, BIG_MESSAGE_ANIMATION_TIME, 0, 1);
          Debug.Log("check-values:" + swt0.getValue() + " vs " + this.fld0ExpectedValue);
        } else if (uas.clickedValue == this.fld1ExpectedValue && uas.clickedPlayField.Equals(this.fld1Coord)) {
          this.swt1.setValue(this.fld1ExpectedValue);
          this.ctr.animateBigMessage(MyTexts.inst().TextCorrect, GameGuide.colorForMessageCorrect, BIG_MESSAGE_ANIMATION_TIME, 0, 1);
          Debug.Log("check-values:" + swt1.getValue() + " vs " + this.fld1ExpectedValue);
        }

        // done?
        if (this.swt0.getValue() == this.fld0ExpectedValue && this.swt1.getValue() == this.fld1ExpectedValue) {
          Debug.Log("Task solved :-)");
          this.gom.subPhase++;
        }
        break;
      case 10:

        this.gom.toDoItPullThemFromHereTxt212GO.SetActive(false);
        this.gom.theseAreNegativeNumbersTxt22GO.SetActive(false);
        this.gom.ifNeedMoveTheStripeTxt23GO.SetActive(false);
        // allowNextPhase runs once because subPhase is incremented right after it.
        this.gom.allowNextPhase();
        this.gom.subPhase++;
        break;
      }
      break;
    // ... what is a triple...
    case 3:

      switch (this.gom.subPhase) {
      default:
        // do nothing
        break;
      case 0:
        Debug.Log("Triple sum rule...");

        this.ctr.fieldMan.setActive(true);
        this.ctr.chooseMan.setActive(true);

        // Of the five explanation objects only the first starts visible; steps 2, 4, 6 and 8
        // reveal the others in turn.
        this.gom.itIsImportantTxt30GO.SetActive(true);
        this.gom.ruleDescriptionTxt31GO.SetActive(false);
        this.gom.theseAreTriplesTxt32GO.SetActive(false);
        this.gom.theseAreNotTxt33GO.SetActive(false);
        this.gom.plusSchema34GO.SetActive(false);

        tHdl = this.gou.sleep(1f);
        this.gom.subPhase++;
        break;
      case 1:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 2:

        this.gom.ruleDescriptionTxt31GO.SetActive(true);
        tHdl = this.gou.sleep(BIG_MESSAGE_ANIMATION_TIME);
        this.gom.subPhase++;
        break;
      case 3:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 4:
        this.gom.plusSchema34GO.SetActive(true);
        // The schema is activated before it is positioned; its anchors are computed from the
        // anchorMin stored in gom.
        this.correctPlusSchemaPosition(this.gom.plusSchema34GO, this.gom.plusSchema34AnchorMin);
        tHdl = this.gou.sleep(2f);
        this.gom.subPhase++;
        break;
      
      case 5:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 6:

        this.gom.theseAreTriplesTxt32GO.SetActive(true);
        // triplesOffset comes from the first group, and the following calls pass doCleanup false
        // so all groups stay. Green groups in their own coordinates: (0,0)=1, (0,1)=1, (0,2)=2
        // gives 1+1=2; (2,2)=2, (3,2)=3, (4,2)=5 gives 2+3=5; (1,−2)=1, (2,−1)=3, (3,0)=4 gives
        // 1+3=4; (5,0)=2, (6,−1)=0, (7,−2)=2 gives 2+0=2.
        this.triplesOffset = this.setElementsOnField(true, 0.35f, 0.45f, HELL_GREEN, new Vector3Int(0, 0, 1), new Vector3Int(0, 1, 1), new Vector3Int(0, 2, 2));
        this.setElementsWithOffset(false, triplesOffset.x, triplesOffset.y, HELL_GREEN, new Vector3Int(2, 2, 2), new Vector3Int(3, 2, 3), new Vector3Int(4, 2, 5));
        this.setElementsWithOffset(false, triplesOffset.x, triplesOffset.y, HELL_GREEN, new Vector3Int(1, -2, 1), new Vector3Int(2, -1, 3), new Vector3Int(3, 0, 4));
        this.setElementsWithOffset(false, triplesOffset.x, triplesOffset.y, HELL_GREEN, new Vector3Int(5, 0, 2), new Vector3Int(6, -1, 0), new Vector3Int(7, -2, 2));
        tHdl = this.gou.sleep(BIG_MESSAGE_ANIMATION_TIME);
        this.gom.subPhase++;
        break;
      
      case 7:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 8:

        this.gom.theseAreNotTxt33GO.SetActive(true);
        // Counter-examples in HELL_RED, placed right of the green groups (x 8 to 15) without
        // cleanup. For example, the first row reads 5, 2, 3 from left to right.
        this.setElementsWithOffset(false, triplesOffset.x, triplesOffset.y, HELL_RED, new Vector3Int(8, 2, 5), new Vector3Int(9, 2, 2), new Vector3Int(10, 2, 3));
        this.setElementsWithOffset(false, triplesOffset.x, triplesOffset.y, HELL_RED, new Vector3Int(9, 0, 1), new Vector3Int(9, -1, 1), new Vector3Int(9, -2, 2));
        this.setElementsWithOffset(false, triplesOffset.x, triplesOffset.y, HELL_RED, new Vector3Int(11, -2, 3), new Vector3Int(12, -1, 6), new Vector3Int(13, 0, 3));
        this.setElementsWithOffset(false, triplesOffset.x, triplesOffset.y, HELL_RED, new Vector3Int(13, 3, 1), new Vector3Int(14, 2, 2), new Vector3Int(15, 1, 3));
        tHdl = this.gou.sleep(2f);
        this.gom.subPhase++;
        break;
      
      case 9:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 10:

        // Runs once, since subPhase is incremented after it.
        this.gom.allowNextPhase();
        this.gom.subPhase++;
        break;
      }
      break;
    // ... XY-task
    case 4:

      switch (this.gom.subPhase) {
      default:
        // do nothing
        break;
      case 0:
        Debug.Log("Triple sum rule...");

        this.ctr.fieldMan.setActive(true);
        this.ctr.chooseMan.setActive(true);

        this.gom.task2Img40GO.SetActive(true);

        // fld0Coord is reused here as the origin of this task and no longer means the phase 2
        // target. The call places 18 given numbers in white, with the left edge of the screen part
        // at 0.15.
        this.fld0Coord = this.setElementsOnField(true, 0.15f, 0.43f, Color.white,
            new Vector3Int(0, 0, 4),
            new Vector3Int(1, 0, 1),
            new Vector3Int(0, 3, 2),
            new Vector3Int(1, 3, 2),
            new Vector3Int(5, -1, 3),
            new Vector3Int(5, -2, -2),
            new Vector3Int(5, 2, 1),
            new Vector3Int(5, 3, 3),
            new Vector3Int(7, -1, -1),
            new Vector3Int(8, 0, 0),
            new Vector3Int(8, 4, 1),
            new Vector3Int(10, 4, 8),
            new Vector3Int(13, 0, 3),
            new Vector3Int(14, -1, -5),
            new Vector3Int(14, 3, 3),
            new Vector3Int(15, 3, 7),
            new Vector3Int(18, 3, 2),
            new Vector3Int(19, 4, 1)
        );
        // Nine empty HELL_GREEN cells to fill. They match the nine entries added to
        // tripleToCheckAndSetLst below, one to one.
        this.setElementsWithOffset(false, this.fld0Coord.x, this.fld0Coord.y, HELL_GREEN,
            // go bottom left north-west
            new Vector3Int(2, 0, int.MinValue),
            new Vector3Int(2, 3, int.MinValue),
            new Vector3Int(5, 0, int.MinValue),
            new Vector3Int(5, 4, int.MinValue),
            new Vector3Int(9, 1, int.MinValue),
            new Vector3Int(9, 4, int.MinValue),
            new Vector3Int(12, 1, int.MinValue),
            // go mid-right north-north-west
            new Vector3Int(13, 3, int.MinValue),
            new Vector3Int(17, 2, int.MinValue)
        );
        
        // The list is cleared first so that answers left from an earlier run of this step do not
        // remain. Example: the cell at (2,0) expects 5, from the given (0,0)=4 and (1,0)=1. The
        // cell at (5,0) expects 1, from (5,−2)=−2 and (5,−1)=3.
        this.tripleToCheckAndSetLst.Clear();
        this.tripleToCheckAndSetLst.Add(new Vector3Int(this.fld0Coord.x + 2, this.fld0Coord.y, 5));
        this.tripleToCheckAndSetLst.Add(new Vector3Int(this.fld0Coord.x + 2, this.fld0Coord.y + 3, 4));
        this.tripleToCheckAndSetLst.Add(new Vector3Int(this.fld0Coord.x + 5, this.fld0Coord.y, 1));
        this.tripleToCheckAndSetLst.Add(new Vector3Int(this.fld0Coord.x + 5, this.fld0Coord.y + 4, 4));
        this.tripleToCheckAndSetLst.Add(new Vector3Int(this.fld0Coord.x + 9, this.fld0Coord.y + 1, -1));
        this.tripleToCheckAndSetLst.Add(new Vector3Int(this.fld0Coord.x + 9, this.fld0Coord.y + 4, 7));
        this.tripleToCheckAndSetLst.Add(new Vector3Int(this.fld0Coord.x + 12, this.fld0Coord.y + 1, -2));
        this.tripleToCheckAndSetLst.Add(new Vector3Int(this.fld0Coord.x + 13, this.fld0Coord.y + 3, 4));
        this.tripleToCheckAndSetLst.Add(new Vector3Int(this.fld0Coord.x + 17, this.fld0Coord.y + 2, -1));

        this.gom.subPhase++;
        break;

      case 1:

        // A click counts only if its value is not int.MinValue and both its x and its y differ
        // from those of PLAY_FIELD_NOTHING. A click with just one coordinate equal to
        // PLAY_FIELD_NOTHING's is also ignored.
        UserActionStatus uasTmp = this.ctr.userActionStatus;

        // triple value may be a valuable answer
        if (uasTmp.clickedValue != int.MinValue) {
          // triple attached to a coord in the play field
          if (uasTmp.clickedPlayField.x != UserActionStatus.PLAY_FIELD_NOTHING.x) {
            if (uasTmp.clickedPlayField.y != UserActionStatus.PLAY_FIELD_NOTHING.y) {
              foreach (Vector3Int v3 in this.tripleToCheckAndSetLst) {
                if (uasTmp.clickedPlayField.x == v3.x && uasTmp.clickedPlayField.y == v3.y && uasTmp.clickedValue == v3.z) {
                  this.ctr.fieldMan.get(v3.x, v3.y).setValue(v3.z);
                  this.ctr.animateBigMessage(MyTexts.inst().TextCorrect, GameGuide.colorForMessageCorrect, BIG_MESSAGE_ANIMATION_TIME, 0, 1);
                  // The break right after Remove is needed: removing from a List inside foreach
                  // would make the next iteration throw InvalidOperationException.
                  this.tripleToCheckAndSetLst.Remove(v3);
                  break;
                }
              } // loop to find right value
            } // clicked value marked a field
          } // clicked value marked a field
        } // triple value

        // no more triples left to be put to play field: task solved!
        if (this.tripleToCheckAndSetLst.Count == 0) {
          this.gom.subPhase++;
        }
        break;
      case 2:

        // Runs once, because subPhase is incremented after it.
        this.gom.allowNextPhase();
        this.gom.subPhase++;
        break;
      }
      break;
    // ... XZ-task
    case 5:

      switch (this.gom.subPhase) {
      default:
        // do nothing
        break;
      case 0:

        this.ctr.fieldMan.setActive(true);
        this.ctr.chooseMan.setActive(true);

        // Only the task image is visible at first; the explanation text and the schema follow in
        // steps 4 and 6.
        this.gom.task3Image50GO.SetActive(true);
        this.gom.numbersAreToSetSoThatTxt51GO.SetActive(false);
        this.gom.plusSchema52GO.SetActive(false);
        
        tHdl = this.gou.sleep(0.75f);

        this.gom.subPhase++;
        break;

      case 1:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 2:

        // A 2×2 block of ones centred at screen part (0.6, 0.5). The single HELL_GREEN empty cell
        // at offset (1, 2) is the first target of steps 7 to 13.
        this.triplesOffset = this.setElementsOnField(true, 0.6f, 0.5f, Color.white,
            new Vector3Int(0, 0, 1),
            new Vector3Int(1, 0, 1),
            new Vector3Int(0, 1, 1),
            new Vector3Int(1, 1, 1)
        );

        this.setElementsWithOffset(false, this.triplesOffset.x, this.triplesOffset.y, HELL_GREEN, new Vector3Int(1, 2, int.MinValue));

        tHdl = this.gou.sleep(BIG_MESSAGE_ANIMATION_TIME);
        this.gom.subPhase++;
        break;
      case 3:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 4:

        this.gom.numbersAreToSetSoThatTxt51GO.SetActive(true);
        tHdl = this.gou.sleep(0.75f);

        this.gom.subPhase++;
        break;
      
      case 5:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      case 6:

        
        this.gom.plusSchema52GO.SetActive(true);
        // Positioned like the schema in phase 3, from the anchorMin that gom holds for this
        // schema.
        this.correctPlusSchemaPosition(this.gom.plusSchema52GO, this.gom.plusSchema52AnchorMin);
        this.gom.subPhase++;
        break;
      case 7:
        // 2 + 2 = 2 + 2

        this.uas = this.ctr.userActionStatus;

        // Steps 7 to 13 form a chain of targets at offsets (1,2)=2, (2,2)=2, (2,3)=3, (2,4)=5,
        // (3,4)=5, (1,4)=0, (0,4)=5. Each needs a mouse-up on the play field at the current target
        // with the required value. The filled cell is recoloured with FreeCellColor, and the next
        // target turns HELL_GREEN.
        if (uas.mouseStatus.Equals(UserActionStatus.MOUSE_STATUS.MOUSE_UP_PLAY_FIELD)
            && uas.clickedPlayField.x == (this.triplesOffset.x + 1) && uas.clickedPlayField.y == (this.triplesOffset.y + 2) && uas.clickedValue == 2) {
          this.ctr.fieldMan.get(this.triplesOffset.x + 1, this.triplesOffset.y + 2).setValue(2).setColor(this.myData.FreeCellColor);
          this.ctr.animateBigMessage(MyTexts.inst().TextCorrect, GameGuide.colorForMessageCorrect, BIG_MESSAGE_ANIMATION_TIME, 0, 1);

          this.ctr.fieldMan.get(this.triplesOffset.x + 2, this.triplesOffset.y + 2).setColor(HELL_GREEN);

          this.gom.subPhase++;
        }
        break;
      case 8:
        // 2 + 3 = 2 + 3

        this.uas = this.ctr.userActionStatus;

        if (uas.mouseStatus.Equals(UserActionStatus.MOUSE_STATUS.MOUSE_UP_PLAY_FIELD)
            && uas.clickedPlayField.x == (this.triplesOffset.x + 2) && uas.clickedPlayField.y == (this.triplesOffset.y + 2) && uas.clickedValue == 2) {
          this.ctr.fieldMan.get(this.triplesOffset.x + 2, this.triplesOffset.y + 2).setValue(2).setColor(this.myData.FreeCellColor);
          this.ctr.animateBigMessage(MyTexts.inst().TextCorrect, GameGuide.colorForMessageCorrect, BIG_MESSAGE_ANIMATION_TIME, 0, 1);

          this.ctr.fieldMan.get(this.triplesOffset.x + 2, this.triplesOffset.y + 3).setColor(HELL_GREEN);

          this.gom.subPhase++;
        }
        break;

      case 9:
        // 3 + 5 = 3 + 5

        this.uas = this.ctr.userActionStatus;

        if (uas.mouseStatus.Equals(UserActionStatus.MOUSE_STATUS.MOUSE_UP_PLAY_FIELD)
            && uas.clickedPlayField.x == (this.triplesOffset.x + 2) && uas.clickedPlayField.y == (this.triplesOffset.y + 3) && uas.clickedValue == 3) {
          this.ctr.fieldMan.get(this.triplesOffset.x + 2, this.triplesOffset.y + 3).setValue(3).setColor(this.myData.FreeCellColor);
          this.ctr.animateBigMessage(MyTexts.inst().TextCorrect, GameGuide.colorForMessageCorrect, BIG_MESSAGE_ANIMATION_TIME, 0, 1);
          
          this.ctr.fieldMan.get(this.triplesOffset.x + 2, this.triplesOffset.y + 4).setColor(HELL_GREEN);

          this.gom.subPhase++;
        }
        break;
      case 10:
        // 5 + 5 = 5 + 5

        this.uas = this.ctr.userActionStatus;

        if (uas.mouseStatus.Equals(UserActionStatus.MOUSE_STATUS.MOUSE_UP_PLAY_FIELD)
            && uas.clickedPlayField.x == (this.triplesOffset.x + 2) && uas.clickedPlayField.y == (this.triplesOffset.y + 4) && uas.clickedValue == 5) {

          this.ctr.fieldMan.get(this.triplesOffset.x + 2, this.triplesOffset.y + 4).setValue(5).setColor(this.myData.FreeCellColor);
          this.ctr.animateBigMessage(MyTexts.inst().TextCorrect, GameGuide.colorForMessageCorrect, BIG_MESSAGE_ANIMATION_TIME, 0, 1);
          this.ctr.fieldMan.get(this.triplesOffset.x + 3, this.triplesOffset.y + 4).setColor(HELL_GREEN);

          this.gom.subPhase++;
        }
        break;
      
      case 11:
        // 5 + 5 = 5 + 5
        this.uas = this.ctr.userActionStatus;

        if (uas.mouseStatus.Equals(UserActionStatus.MOUSE_STATUS.MOUSE_UP_PLAY_FIELD)
            && uas.clickedPlayField.x == (this.triplesOffset.x + 3) && uas.clickedPlayField.y == (this.triplesOffset.y + 4) && uas.clickedValue == 5) {

          this.ctr.fieldMan.get(this.triplesOffset.x + 3, this.triplesOffset.y + 4).setValue(5).setColor(this.myData.FreeCellColor);
          this.ctr.animateBigMessage(MyTexts.inst().TextCorrect, GameGuide.colorForMessageCorrect, BIG_MESSAGE_ANIMATION_TIME, 0, 1);

          this.ctr.fieldMan.get(this.triplesOffset.x + 1, this.triplesOffset.y + 4).setColor(HELL_GREEN);

          this.gom.subPhase++;
        }
        break;
      
      case 12:
        // 0 + 5 = 5 + 0
        
        this.uas = this.ctr.userActionStatus;

        if (uas.mouseStatus.Equals(UserActionStatus.MOUSE_STATUS.MOUSE_UP_PLAY_FIELD)
             && uas.clickedPlayField.x == (this.triplesOffset.x + 1) && uas.clickedPlayField.y == (this.triplesOffset.y + 4) && uas.clickedValue == 0) {

          this.ctr.fieldMan.get(this.triplesOffset.x + 1, this.triplesOffset.y + 4).setValue(0).setColor(this.myData.FreeCellColor);
          this.ctr.animateBigMessage(MyTexts.inst().TextCorrect, GameGuide.colorForMessageCorrect, BIG_MESSAGE_ANIMATION_TIME, 0, 1);

          this.ctr.fieldMan.get(this.triplesOffset.x, this.triplesOffset.y + 4).setColor(HELL_GREEN);

          this.gom.subPhase++;
        }
        break;
      
      case 13:
        // 0 + 5 = 5 + 0
        this.uas = this.ctr.userActionStatus;

        if (uas.mouseStatus.Equals(UserActionStatus.MOUSE_STATUS.MOUSE_UP_PLAY_FIELD)
             && uas.clickedPlayField.x == this.triplesOffset.x && uas.clickedPlayField.y == (this.triplesOffset.y + 4) && uas.clickedValue == 5) {

          // The last target of the chain, so no further cell is coloured.
          this.ctr.fieldMan.get(this.triplesOffset.x, this.triplesOffset.y + 4).setValue(5).setColor(this.myData.FreeCellColor);
          this.ctr.animateBigMessage(MyTexts.inst().TextCorrect, GameGuide.colorForMessageCorrect, BIG_MESSAGE_ANIMATION_TIME, 0, 1);

          this.gom.subPhase++;
        }
        break;
      
      case 14:

        // Runs once; subPhase is incremented after it.
        this.gom.allowNextPhase();
        this.gom.subPhase++;
        break;
      }
      break;
    // ... no triple - no setting
    case 6:

      // This switch has no do-nothing default: any subPhase from 6 up calls allowNextPhase, on
      // every refresh.
      switch (this.gom.subPhase) {
      case 0:

        this.ctr.fieldMan.setActive(true);
        this.ctr.chooseMan.setActive(true);
        
        this.gom.thisIsImportantTxt60GO.SetActive(true);
        this.gom.noTripleNoSettingTxt61GO.SetActive(false);
        this.gom.noConflictAllowedTxt62GO.SetActive(false);

        tHdl = this.gou.sleep(1f);
        this.gom.subPhase++;
        break;

      case 1:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;

      case 2:

        this.gom.noTripleNoSettingTxt61GO.SetActive(true);
        // Left example at screen part (0.2, 0.3): a 2×2 block of ones, two 2s in FreeCellColor at
        // offsets (1,2) and (−1,2), and an empty HELL_RED cell at (3,0).
        this.triplesOffset = this.setElementsOnField(true, 0.2f, 0.3f, Color.white,
            new Vector3Int(0, 0, 1),
            new Vector3Int(1, 0, 1),
            new Vector3Int(0, 1, 1),
            new Vector3Int(1, 1, 1)
        ); // get left-bottom-origin for locating next instruction's items
        this.setElementsWithOffset(false, this.triplesOffset.x, this.triplesOffset.y, this.myData.FreeCellColor, new Vector3Int(1, 2, 2), new Vector3Int(-1, 2, 2));
        this.setElementsWithOffset(false, this.triplesOffset.x, this.triplesOffset.y, HELL_RED, new Vector3Int(3, 0, int.MinValue));
        tHdl = this.gou.sleep(2f);
        this.gom.subPhase++;
        break;
      
      case 3:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;

      case 4:

        this.gom.noConflictAllowedTxt62GO.SetActive(true);
        // The second example is placed without cleanup, so the left one stays visible.
        // triplesOffset is overwritten with the new origin, which the two calls below use.
        this.triplesOffset = this.setElementsOnField(false, 0.7f, 0.3f, Color.white,
            new Vector3Int(0, 0, 1),
            new Vector3Int(1, 0, 1),
            new Vector3Int(0, 1, 1),
            new Vector3Int(1, 1, 1)
        ); // get left-bottom-origin for locating next instruction's items
        this.setElementsWithOffset(false, this.triplesOffset.x, this.triplesOffset.y, this.myData.FreeCellColor, new Vector3Int(1, 2, 2), new Vector3Int(2, 2, 2), new Vector3Int(2, 1, 2));
        this.setElementsWithOffset(false, this.triplesOffset.x, this.triplesOffset.y, HELL_RED, new Vector3Int(2, 0, int.MinValue));

        tHdl = this.gou.sleep(1f);
        this.gom.subPhase++;
        break;
      
      case 5:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;
      default:

        this.gom.allowNextPhase();
        break;
      }
      break;
    // ... simulate and play with parts...
    case 7:

      switch (this.gom.subPhase) {
      default:
        // do nothing
        break;
      case 0:

        this.ctr.fieldMan.setActive(true);
        this.ctr.chooseMan.setActive(true);

        this.gom.goalFindNumberChainTxt70GO.SetActive(true);
        this.gom.set8InGreenCellTxt71GO.SetActive(true);
        this.gom.solutionTxt72GO.SetActive(false);
        // The task at screen part (0.3, 0.3) is a 2×2 block of ones with an empty HELL_GREEN
        // target at offset (2, 4).
        this.triplesOffset = this.setElementsOnField(true, 0.3f, 0.3f, Color.white,
            new Vector3Int(0, 0, 1),
            new Vector3Int(1, 0, 1),
            new Vector3Int(0, 1, 1),
            new Vector3Int(1, 1, 1)
        ); // get left-bottom-origin for locating next instruction's items
        this.setElementsWithOffset(false, this.triplesOffset.x, this.triplesOffset.y, HELL_GREEN, new Vector3Int(2, 4, int.MinValue));
        tHdl = this.gou.sleep(1f);

        this.gom.subPhase++;
        break;

      case 1:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;

      case 2:

        this.gom.solutionTxt72GO.SetActive(true);
        // A copy of the task for the solution, at 0.65, without cleanup. From here on
        // triplesOffset refers to this copy, which steps 4 to 12 fill in one cell per second.
        this.triplesOffset = this.setElementsOnField(false, 0.65f, 0.3f, Color.white,
            new Vector3Int(0, 0, 1),
            new Vector3Int(1, 0, 1),
            new Vector3Int(0, 1, 1),
            new Vector3Int(1, 1, 1)
        ); // get left-bottom-origin for locating next instruction's items
        this.setElementsWithOffset(false, this.triplesOffset.x, this.triplesOffset.y, HELL_GREEN, new Vector3Int(2, 4, int.MinValue));
        tHdl = this.gou.sleep(1f);

        this.gom.subPhase++;
        break;
      
      case 3:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;

      case 4:

        // Each added value is the sum of the two cells before it on a line: (0,2)=2 from (0,0) and
        // (0,1); (0,3)=3 from (0,1) and (0,2); (−1,3)=3 from (1,1) and (0,2); (1,3)=6 from (−1,3)
        // and (0,3) as 3+3.
        this.setElementsWithOffset(false, this.triplesOffset.x, this.triplesOffset.y, this.myData.FreeCellColor, new Vector3Int(0, 2, 2));
        tHdl = this.gou.sleep(1f);
        this.gom.subPhase++;
        break;
      
      case 5:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;

      case 6:

        this.setElementsWithOffset(false, this.triplesOffset.x, this.triplesOffset.y, this.myData.FreeCellColor, new Vector3Int(0, 3, 3));
        tHdl = this.gou.sleep(1f);
        this.gom.subPhase++;
        break;
      
      case 7:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;

      case 8:

        this.setElementsWithOffset(false, this.triplesOffset.x, this.triplesOffset.y, this.myData.FreeCellColor, new Vector3Int(-1, 3, 3));
        tHdl = this.gou.sleep(1f);
        this.gom.subPhase++;
        break;
      
      case 9:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;

      case 10:

        this.setElementsWithOffset(false, this.triplesOffset.x, this.triplesOffset.y, this.myData.FreeCellColor, new Vector3Int(1, 3, 6));
        tHdl = this.gou.sleep(1f);
        this.gom.subPhase++;
        break;
      
      case 11:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;

      case 12:

        // The target gets 8 = 2 + 6, from (0,2) and (1,3) on the diagonal. subPhase is not
        // incremented, so this cell is set again and allowNextPhase is called again on every
        // refresh.
        this.setElementsWithOffset(false, this.triplesOffset.x, this.triplesOffset.y, HELL_GREEN, new Vector3Int(2, 4, 8));

        this.gom.allowNextPhase();
        break;
      }
      break;
    // ... ending training ...
    case 8:

      switch (this.gom.subPhase) {
      default:
        // do nothing
        break;
      case 0:
        
        this.ctr.fieldMan.setActive(true);
        this.ctr.chooseMan.setActive(true);

        // Field and chooser are activated and the field is emptied, so the closing message appears
        // over a blank field.
        this.ctr.fieldMan.Cleanup();

        // The <b> tags are rich-text markup for bold text in the message.
        this.ctr.animateBigMessage("<b>" + MyTexts.inst().TextYouCompletedTheInitialTrainingCourse + "</b>", new Color(0, 0.75f, 0), 2f, 0, 0);

        this.gom.getTmprGuideGameTitle().text = MyTexts.inst().TextEndOfGuide;

        tHdl = this.gou.sleep(2.1f);
        this.gom.subPhase++;
        break;
      
      case 1:

        if (this.gou.checkEndOfSleep(tHdl)) {
          this.gom.subPhase++;
        }
        break;

      case 2:

        // This call passes an extra false argument, which the other animateBigMessage calls in
        // this class omit.
        this.ctr.animateBigMessage("<b>" + MyTexts.inst().TextClickUpperRightCornerForChooseAndStartAGame + "</b>", 
            new Color(0, 0.75f, 0), 1f, 0, 0, false);

        // subPhase is incremented after gameOver, so gameOver runs once and later calls fall into
        // default.
        this.gom.gameOver();
        this.gom.subPhase++;
        break;
      }
      break;

    default:

      // Any phase value outside 0 to 8 sets GAME_OVER and calls endGame with its default verbose =
      // true, which shows the game-over message.
      ctr.setStatus(GAME_STATUS.GAME_OVER);
      this.endGame();
      break;
    } // switch(gom.phase)
  }

  /// <summary>
  /// With verbose true, shows the game-over text for 6 s; in every case the guide is then
  /// deactivated through gom.
  /// </summary>
  public override void endGame(bool verbose = true) {
    if (verbose) {
      this.ctr.animateBigMessage(MyTexts.inst().TextGameOver, Color.white, 6f, 0, 1);
    }
    this.gom.deactivateGame();
  }

} // class GameGuide
