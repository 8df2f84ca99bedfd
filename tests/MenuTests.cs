/*
 * Drives the game scene through TestGame's player commands (click, select, move, key, wait) and
 * checks menu panels, GAME_STATUS, settings dropdowns, PlayerPrefs, localised texts, colours,
 * focus order and the size slider. Decided asks ArithmeticConstructorRules which value a line
 * forces into a cell, and the tests use it to make right or wrong moves on purpose. NewGame starts
 * a game and runs until it is playing or over. Settings are saved to PlayerPrefs, and a second
 * TestGame built on the first one's PrefsFile reads them back as after a restart.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using UI = UnityEngine.UI;

/// <summary>
/// Issue 4: menus, settings, game types, language and colours in the game scene, driven through the
/// player's commands.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// These command strings go through MenuContainer's handlers the same way a button press would.
    /// </summary>
    private const string MENU = "click MenuContainer.ClickActivateDeactiveMenuOnOffGame";
    private const string SETTINGS = "click MenuContainer.ClickSettings";
    private const string NEW_GAME = "click MenuContainer.ClickNewGame";

    /// <summary>
    /// Uses activeSelf, so an object under a hidden parent can still count as active here.
    /// </summary>
    private static bool Active(TestGame g, string name) => g.Find(name).activeSelf;

    private static SpriteWithText Cell(TestGame g, Vector2Int c, int dx = 0, int dy = 0) => g.Ctr.fieldMan.get(c.x + dx, c.y + dy);

    // The value the rules allow in cell c: the first line (ending at c, then through it) making it certain decides, as in a move.
    private static int? Decided(ArithmeticConstructorRules rul, Vector2Int c)
    {
        // For k = 2 each direction d starts a three-cell check two steps back, so c is the line's
        // last cell; for k = 1 it starts one step back, so c is the middle. For c = (10, 5) and d
        // = (1, 0), this checks from (8, 5) and then from (9, 5). The value of the first check
        // that reports CERTAIN_TO_FILL is returned, and null if none does.
        foreach (int k in new[] { 2, 1 })
            foreach (Vector3Int d in rul.directionToSignArr)
                if ((k == 2 ? rul.checkOneLineValue3(c.x - 2 * d.x, c.y - 2 * d.y, d.x, d.y, out int v, out _, out _)
                        : rul.checkOneLineValue2(c.x - d.x, c.y - d.y, d.x, d.y, out v, out _, out _)) == ArithmeticConstructorRules.CELL_STATUS.CERTAIN_TO_FILL)
                    return v;
        return null;
    }

    private static void NewGame(TestGame g, string newGame = "click GameController.initGame")
    {
        // The default command calls GameController.initGame directly; menu tests pass NEW_GAME to
        // go through the menu button. The wait also ends on GAME_OVER, which is how a game that
        // could not be generated shows up.
        g.Run(newGame);
        g.RunUntil(() => g.Ctr.getStatus() == GAME_STATUS.GAME || g.Ctr.getStatus() == GAME_STATUS.GAME_OVER);
    }

    // New games of the chosen type until one move (of a value on screen) can fill the marked cell.
    private static int NewGameWithMarkedCellOneMoveAway(TestGame g)
    {
        // Only a forced value with |v| < 9 is accepted: -12 is skipped, 7 is returned. After 40
        // games without one, the test fails with an exception.
        for (int i = 0; i < 40; i++)
        {
            NewGame(g);
            int? v = Decided(g.Rules, g.Rules.targetCellCoord);
            if (v != null && Math.Abs(v.Value) < 9)
                return v.Value;
        }
        throw new Exception("no marked cell one move away");
    }

    // A settings panel shows its label, the options and the current choice.
    private static void AssertPanel(TestGame g, string panel, string label, string[] options, int chosen)
    {
        // The label is the first TextMeshProUGUI under the panel, inactive ones included. The
        // dropdown is found by the panel's name plus "Dropdown", and its option texts, index and
        // caption must all match.
        Assert.Equal(label, g.Find(panel).GetComponentInChildren<TextMeshProUGUI>(true).text);
        TMP_Dropdown dd = g.Get<TMP_Dropdown>(panel + "Dropdown");
        Assert.Equal(options, dd.options.Select(o => o.text).ToArray());
        Assert.Equal(chosen, dd.value);
        Assert.Equal(options[chosen], dd.captionText.text);
    }

    private static void AssertSettings(TestGame g, int lang, int type, int complexity, int numbers, int errors, int undos, int moves)
    {
        MyTexts t = MyTexts.inst();
        // The nine complexity labels are read by reflection from the fields TextComplexityLevel0
        // to TextComplexityLevel8. The parameters are dropdown indices; for example the defaults
        // 0, 0, 0, 0, 2, 6, 3 mean en, random seed, the first level, any integers, 5 errors,
        // unlimited undos and unlimited moves.
        string[] levels = Enumerable.Range(0, 9).Select(i => (string)typeof(MyTexts).GetField("TextComplexityLevel" + i).GetValue(t)).ToArray();
        AssertPanel(g, "PanelLanguage", t.TextLanguage, new[] { "en", "de", "ru" }, lang);
        AssertPanel(g, "PanelGameType", t.TextGameType, new[] { t.TextRandomSeed, t.TextTargetCellWithoutValue, t.TextFreeTraining }, type);
        AssertPanel(g, "PanelGameComplexity", t.TextGameComplexity, levels, complexity);
        AssertPanel(g, "PanelUsedNumbers", t.TextUsedNumbers, new[] { t.TextAnyIntegerNumbers, t.TextPositiveNumbersAnd0Only, t.TextPositiveNumbersOnly }, numbers);
        AssertPanel(g, "PanelErrorCount", t.TextErrorCount, new[] { t.TextNoOne_f, "3", "5", "10", "20", t.TextUnlimited }, errors);
        AssertPanel(g, "PanelUndoCount", t.TextUndoCount, new[] { t.TextNoOne_f, "5", "10", "20", "50", "100", t.TextUnlimited }, undos);
        AssertPanel(g, "PanelMoveCount", t.TextMoveCount, new[] { "5", "10", "20", t.TextUnlimited }, moves);
    }

    // Every text object named after a MyTexts key that is shown, or in a menu or the info panel (localised
    // before they open), holds that key's text.
    private static void AssertAllLocalised()
    {
        int n = 0;
        foreach (GameObject go in Runtime.AllSceneObjects())
        {
            string want = MyTexts.inst().get(go.name);
            // Text is read from a TMP_Text or a legacy UI.Text; objects whose name gives no
            // MyTexts text, or that show no text, are skipped.
            string shown = go.GetComponent<TMP_Text>()?.text ?? go.GetComponent<UI.Text>()?.text;
            bool eager = go.GetComponentInParent<MenuContainer>(true) != null || go.GetComponentInParent<InfosPanel>(true) != null;
            if (want == null || shown == null || !(go.activeInHierarchy || eager))
                continue;
            Assert.True(want == shown, go.name + " shows '" + shown + "'");
            n++;
        }
        // Requiring more than 40 matches keeps the check from passing when almost nothing is
        // compared.
        Assert.True(n > 40, n + " localised texts");
    }

    [Fact]
    public void MenuButtonOpensTheFittingMenuPausesAndItsButtonsCloseOrStart()
    {
        using TestGame g = new TestGame().StartGame();
        g.Run(MENU);
        Assert.True(Active(g, "PanelMenuOnGame"));
        Assert.Equal(GAME_STATUS.PAUSE, g.Ctr.getStatus());
        // The loop reopens the menu at the end of each pass, so the menu is open again afterwards.
        foreach (string close in new[] { "click MenuContainer.ClickContinue", "click MenuContainer.ClickGoOut" })
        {
            g.Run(close);
            Assert.False(g.Get<MenuContainer>("MenuContainer").checkMenuActive());
            Assert.Equal(GAME_STATUS.GAME, g.Ctr.getStatus());
            g.Run(MENU);
        }
        g.Run("click MenuContainer.ClickFeedBack", MENU); // the menu button also closes the info panel
        Assert.False(Active(g, "InfosPanel"));
        Assert.Equal(GAME_STATUS.GAME, g.Ctr.getStatus());

        g.Run(MENU, "click MenuContainer.ClickMainMenu");
        Assert.True(Active(g, "StartPanelMenu"));
        Assert.False(Active(g, "PanelMenuOnGame"));
        // From the main menu the tutorial starts and the start panel closes; the menu during the
        // guide is PanelMenuOnGuide, and it also pauses.
        g.Run("click MenuContainer.ClickTutorial", "wait 0.5");
        Assert.True(g.Ctr.isTutorialPhase());
        Assert.False(Active(g, "StartPanelMenu"));
        g.Run(MENU);
        Assert.True(Active(g, "PanelMenuOnGuide"));
        Assert.Equal(GAME_STATUS.PAUSE, g.Ctr.getStatus());
        g.Run("click MenuContainer.ClickMainMenu");
        NewGame(g, NEW_GAME);
        Assert.False(g.Ctr.isTutorialPhase());
        Assert.Equal(GAME_STATUS.GAME, g.Ctr.getStatus());

        // off game: no mistake allowed, a wrong value in the target cell loses
        g.Run(MENU, SETTINGS, "select PanelErrorCountDropdown 0");
        NewGame(g, NEW_GAME);
        Vector2Int target = g.Rules.targetCellCoord;
        // One above the value the rules force in the target cell is a wrong move; with the error
        // count at index 0 a single wrong move loses the game.
        g.DragValue(Decided(g.Rules, target).Value + 1, Cell(g, target));
        Assert.Equal(GAME_STATUS.YOU_LOST, g.Ctr.getStatus());
        g.Run(MENU);
        Assert.True(Active(g, "PanelMenuOffGame"));
        Assert.Equal(GAME_STATUS.PAUSE, g.Ctr.getStatus());
        // Cancel closes the off-game menu and puts the status back to YOU_LOST, not GAME.
        g.Run("click MenuContainer.ClickCancel");
        Assert.False(Active(g, "PanelMenuOffGame"));
        Assert.Equal(GAME_STATUS.YOU_LOST, g.Ctr.getStatus());
    }

    [Fact]
    public void SettingsShowSaveTakeEffectOnTheNextGameAndComeBackAfterARestart()
    {
        using TestGame g = new TestGame().StartGame();
        g.Run(MENU, SETTINGS);
        AssertSettings(g, 0, 0, 0, 0, 2, 6, 3);
        g.Run("select PanelGameTypeDropdown 1", "select PanelGameComplexityDropdown 1", "select PanelUsedNumbersDropdown 2",
            "select PanelErrorCountDropdown 1", "select PanelUndoCountDropdown 2", "select PanelMoveCountDropdown 1");
        // Each selection is written to PlayerPrefs at once; -1 would show a key that is missing.
        Assert.Equal(new[] { 1, 1, 2, 1, 2, 1 }, new[] { "typeOfGameIdx", "gameComplexityIdx", "usedNumbersIdx", "errorCountIdx", "undoCountIdx", "moveCountIdx" }
            .Select(k => PlayerPrefs.GetInt(k, -1)).ToArray());
        // The first choose cell stays at -99 until a new game starts; with positive numbers only
        // it then holds 1, so the number range takes effect on the next game.
        Assert.Equal(-99, g.Ctr.chooseMan.get(0, 0).getValue());
        NewGame(g, NEW_GAME);
        Assert.Equal(1, g.Ctr.chooseMan.get(0, 0).getValue());
        Assert.Equal(int.MinValue, g.Rules.targetValue);
        // These limits follow from the chosen indices: errors index 1 gives 3, undos index 2 gives
        // 10, moves index 1 gives 10.
        Assert.Equal(new[] { 3, 10, 10 }, new[] { g.Rules.getMaxErrorCount(), g.Rules.getMaxUndoCount(), g.Rules.getMaxMoveCount() });

        g.Run(MENU, SETTINGS, "select PanelLanguageDropdown 1", "wait 0.2");
        Assert.Equal("de", PlayerPrefs.GetString("USR_usr_lang"));

        using TestGame again = new TestGame(prefsFile: g.PrefsFile).StartGame();
        again.Run(MENU, SETTINGS);
        Assert.Contains("text Label: Sprache", again.Show());
        AssertSettings(again, 1, 1, 1, 2, 1, 2, 1);
        Assert.Equal(int.MinValue, again.Rules.targetValue);
        Assert.Equal(1, again.Ctr.chooseMan.get(0, 0).getValue());
    }

    [Fact]
    public void TargetCellWithoutValueWinsWithAnyAllowedValueAndFreeTrainingEndsAsAWinAtTheMoveLimit()
    {
        using TestGame g = new TestGame().StartGame();
        g.Run(MENU, SETTINGS, "select PanelGameTypeDropdown 1", MENU);
        int value = NewGameWithMarkedCellOneMoveAway(g);
        // In game type 1 any value that a line forces in the marked cell wins.
        g.DragValue(value, Cell(g, g.Rules.targetCellCoord));
        Assert.Equal(GAME_STATUS.YOU_WON, g.Ctr.getStatus());
        Assert.Contains("text TxtBigMessage: <b>" + MyTexts.inst().TextYouWon + "</b>", g.Show());

        g.Run(MENU, SETTINGS, "select PanelGameTypeDropdown 2", "select PanelMoveCountDropdown 0");
        NewGame(g, NEW_GAME);
        // Free training starts with 39 × 39 cells holding int.MinValue, the value an empty cell
        // has.
        Assert.Equal(39 * 39, g.Ctr.fieldMan.GetComponentsInChildren<SpriteWithText>().Count(s => s.getValue() == int.MinValue));
        Vector2Int c = g.Ctr.fieldMan.getCenter();
        // Five moves are made at the centre and three cells away in each direction, none of them
        // forced by a line, so any value is taken. With move index 0 the limit is 5, and the fifth
        // move ends the game as won.
        foreach (int[] m in new[] { new[] { 0, 0, 1 }, new[] { 3, 0, -2 }, new[] { -3, 0, 7 }, new[] { 0, 3, 4 }, new[] { 0, -3, 9 } })
        {
            Assert.Null(Decided(g.Rules, c + new Vector2Int(m[0], m[1])));
            Assert.NotEqual(GAME_STATUS.YOU_WON, g.Ctr.getStatus());
            g.DragValue(m[2], Cell(g, c, m[0], m[1]));
            Assert.Equal(m[2], Cell(g, c, m[0], m[1]).getValue());
        }
        Assert.Equal(GAME_STATUS.YOU_WON, g.Ctr.getStatus());
    }

    [Fact]
    public void ComplexityAndNumberRangeChosenInSettingsShapeTheNextTask()
    {
        using TestGame g = new TestGame().StartGame();
        g.Run(MENU, SETTINGS, "select PanelGameComplexityDropdown 2", "select PanelUsedNumbersDropdown 2");
        // Before the new game the solution string still reflects the old complexity, with one '['
        // fewer than its count; after the game starts this rises to 3.
        Assert.Equal(1, g.Rules.getSolutionString().Count(ch => ch == '[') - 1);
        NewGame(g, NEW_GAME);
        if (g.Ctr.getStatus() == GAME_STATUS.GAME_OVER)
        {
            g.Run("wait 0.1");
            Assert.Contains("text TxtBigMessage: " + MyTexts.inst().TextImpossibleToGenerateTask, g.Show());
            return;
        }
        Assert.Equal(3, g.Rules.getSolutionString().Count(ch => ch == '[') - 1);
        Assert.Equal(1, g.Ctr.chooseMan.get(0, 0).getValue());
        Assert.All(g.Rules.seedCellCoordLst, s => Assert.InRange(Cell(g, s).getValue(), 1, 3));
    }

    [Fact]
    public void LanguageSwitchesEveryLocalisedTextAtOnce()
    {
        using TestGame g = new TestGame().StartGame();
        // One back-button text is collected per language; three distinct entries show that en, de
        // and ru each have their own.
        var backs = new System.Collections.Generic.HashSet<string> { MyTexts.inst().TextBack };
        AssertAllLocalised();
        g.Run(MENU, SETTINGS);
        for (int lang = 1; lang <= 2; lang++)
        {
            g.Run("select PanelLanguageDropdown " + lang, "wait 0.2");
            backs.Add(MyTexts.inst().TextBack);
            AssertAllLocalised();
            AssertSettings(g, lang, 0, 0, 0, 2, 6, 3);
            Assert.Contains("text StatusText: " + MyTexts.inst().TextStart, g.Show());
            Assert.Equal(MyTexts.inst().TextUndo, g.Get<UI.Text>("TextUndoLabel").text);
        }
        Assert.Equal(3, backs.Count);
        g.Run("click MenuContainer.ClickFeedBack", "click InfosPanel.ClickSendFeedBack");
        // Sending feedback from the test player ends in the error message, in the current
        // language; RunUntil polls until it appears.
        g.RunUntil(() => g.Show().Contains("text TxtBigMessage: " + MyTexts.inst().TextErrorWhileSendingMessage));
    }

    [Fact]
    public void AColourPickedForAButtonIsSavedOnTheSecondClickAndUsedByTheNextGame()
    {
        using TestGame g = new TestGame().StartGame();
        g.Run(MENU, "click MenuContainer.ClickColors", "click ButtonFreeCellColor.OnMouseDown");
        GameObject picker = g.Get<MenuContainer>("MenuContainer").getColorPickerGO();
        Assert.True(picker.activeSelf);
        // Assigning a colour only changes the button's preview; MyData keeps the old colour until
        // the second click on the button.
        g.Run("click ColorPicker(Clone).AssignColor 1,0,0");
        Assert.Equal(Color.red, g.Get<UI.Image>("ButtonFreeCellColor").color);
        Assert.NotEqual(Color.red, MyData.getMyData().FreeCellColor);

        g.Run("click ButtonFreeCellColor.OnMouseDown");
        Assert.False(picker.activeSelf);
        Assert.Equal(Color.red, MyData.getMyData().FreeCellColor);
        Assert.Equal(new[] { 1f, 0f, 0f }, new[] { "_r", "_g", "_b" }.Select(c => PlayerPrefs.GetFloat("FreeCellColor" + c)).ToArray());
        // The running field keeps its old colour, and only the next game paints free cells with
        // the saved one.
        Assert.NotEqual(Color.red, g.Ctr.fieldMan.get(10, 10).getColor());
        g.Run(MENU);
        NewGame(g);
        Assert.Equal(Color.red, g.Ctr.fieldMan.get(10, 10).getColor());

        // Opening and closing the picker again after the language switch shows the picker's label
        // in German.
        g.Run(MENU, SETTINGS, "select PanelLanguageDropdown 1", "wait 0.2", MENU, "click MenuContainer.ClickColors");
        g.Run("click ButtonFreeCellColor.OnMouseDown", "click ButtonFreeCellColor.OnMouseDown");
        Assert.Contains("text TextFreeCellColor: Farbe der freien Zelle", g.Show());
    }

    [Fact]
    public void AboutUsShowsItsTextAndPausesUntilBack()
    {
        using TestGame g = new TestGame().StartGame();
        g.Run(MENU, "click MenuContainer.ClickAboutUs");
        Assert.Contains("text TextAboutUsContent: " + MyTexts.inst().TextAboutUsContent, g.Show());
        Assert.Equal(GAME_STATUS.PAUSE, g.Ctr.getStatus());
        g.Run("click InfosPanel.ClickBack");
        Assert.False(Active(g, "InfosPanel"));
        Assert.Equal(GAME_STATUS.GAME, g.Ctr.getStatus());
    }

    [Fact]
    public void SizeSliderShowsAtTheRightEdgeZoomsHidesAfterTwoSecondsAndTheStripStaysUsable()
    {
        using TestGame g = new TestGame().StartGame();
        GameObject slider = g.Find("SizeChangeSlider");
        Assert.False(slider.activeSelf);
        // The pointer touches the right edge and then moves away; the slider stays visible.
        // Setting its value to 0.5 gives camera size 6.
        g.Run("move 1279 360", "move 640 500", "wait 1");
        Assert.True(slider.activeSelf);
        g.Run("click SizeChangeSlider.SliderValueChanged 0.5");
        Assert.Contains("camera size 6", g.Show());
        // 1.5 s after the value change the slider is still visible; 2.1 s after it, it is hidden.
        g.Run("wait 1.5");
        Assert.True(slider.activeSelf);
        g.Run("wait 0.6");
        Assert.False(slider.activeSelf);

        // After the slider hides, a move on the target cell still wins, so the edge strip does not
        // block the field.
        g.DragValue(g.Rules.targetValue, Cell(g, g.Rules.targetCellCoord));
        Assert.Equal(GAME_STATUS.YOU_WON, g.Ctr.getStatus());
    }

    [Fact]
    public void DebugHandlersToggleTheSolutionAndDeleteAllPrefs()
    {
        using TestGame g = new TestGame().StartGame();
        g.Run("click GameController.showSolution");
        Assert.Contains("text TxtSolutionTextDeleteInProduction: " + g.Rules.getSolutionString(), g.Show());
        g.Run("click GameController.showSolution");
        Assert.False(Active(g, "TxtSolutionTextDeleteInProduction"));

        // The game's start has already written typeOfGameIdx, so its removal shows that the
        // handler deleted it.
        Assert.True(PlayerPrefs.HasKey("typeOfGameIdx"));
        g.Run("click GameController.ClickDeleteAllPrefs");
        Assert.False(PlayerPrefs.HasKey("typeOfGameIdx"));
        Assert.Contains("text TxtBigMessage: all Prefs deleted", g.Show());
    }

    // Steps "command>focused object", separated by '|'.
    private static void AssertFocus(TestGame g, string steps)
    {
        foreach (string[] s in steps.Split('|').Select(s => s.Split('>')))
        {
            g.Run(s[0]);
            // The trailing newline keeps a name from matching as the start of a longer one, for
            // example InputUser against InputUserName.
            Assert.Contains("focus " + s[1] + "\n", g.Show());
        }
    }

    [Fact]
    public void LoginAndRegisterFormsMoveFocusWithTabAndEnterShiftGoingBack()
    {
        using TestGame g = new TestGame().StartGame();
        g.Run(MENU, "click MenuContainer.ClickLogin");
        // Tab goes forward and wraps from ButtonRegister to InputUser, while Tab with shift goes
        // back. Return moves on from an input field, but on the toggle it keeps focus.
        AssertFocus(g, "wait 0>InputUser|key Tab>InputPassword|key Return>ToggleStayLoggedIn|key Return>ToggleStayLoggedIn|key Tab>ButtonLogin|"
            + "key Tab>ButtonCancel|key Tab>ButtonAnonymous|key Tab>ButtonRegister|key Tab>InputUser|key Tab shift>ButtonRegister|key Tab shift>ButtonAnonymous");
        g.Run("click InfosPanel.ClickBack", MENU, "click MenuContainer.ClickRegister");
        // KeypadEnter and Return advance like Tab in the register inputs; Return on the register
        // buttons keeps focus, with or without shift.
        AssertFocus(g, "wait 0>InputUserName|key KeypadEnter>InputRegisterPassword|key Return>InputRepeatPassword|key Tab>InputEmail|"
            + "key Tab>DropdownLanguage|key Tab>ButtonDoRegister|key Return>ButtonDoRegister|key Tab>ButtonRegisterCancel|key Tab>InputUserName|"
            + "key Tab shift>ButtonRegisterCancel|key Return shift>ButtonRegisterCancel");
    }

    private static void AssertWidthHeight(RectTransform rt, float w, float h)
    {
        // Size is measured as the anchor span, compared to four decimal places.
        Assert.Equal(w, rt.anchorMax.x - rt.anchorMin.x, 4);
        Assert.Equal(h, rt.anchorMax.y - rt.anchorMin.y, 4);
    }

    [Fact]
    public void MenuButtonsGrowOnHoverAndShrinkBackAndTheLanguageDropdownScrollbarSizeIsReset()
    {
        using TestGame g = new TestGame().StartGame();
        RectTransform menu = (RectTransform)g.Find("ButtonMenu").transform, undo = (RectTransform)g.Find("ButtonUndo").transform;
        Vector2 size = menu.anchorMax - menu.anchorMin, undoSize = undo.anchorMax - undo.anchorMin;
        g.Run("move 1220 680");
        // The menu button grows by 10 % in both width and height while hovered and returns to its
        // size when the pointer leaves.
        AssertWidthHeight(menu, size.x * 1.1f, size.y * 1.1f);
        g.Run("move 640 400");
        AssertWidthHeight(menu, size.x, size.y);

        // A move is made first, and then the undo button is hovered; it grows only in width.
        SpriteWithText cell = GameTests.certainCell(g, out int value);
        g.DragValue(value, cell);
        g.Run("move 1088 36");
        AssertWidthHeight(undo, undoSize.x * 1.1f, undoSize.y);
        g.Run("move 640 400");
        AssertWidthHeight(undo, undoSize.x, undoSize.y);

        g.Run(MENU, SETTINGS);
        UI.Scrollbar bar = g.Get<UI.Scrollbar>("Scrollbar");
        Assert.NotEqual(0f, bar.size);
        g.Run("click Scrollbar.set_value 0.5");
        // Setting the scrollbar's value resets its size to 0.
        Assert.Equal(0f, bar.size);
    }

    [Fact]
    public void SliderShowsOnlyWithinFivePixelsOfTheRightEdgeInTheMiddleHalfAndNotWhilePaused()
    {
        using TestGame g = new TestGame().StartGame();
        GameObject slider = g.Find("SizeChangeSlider");
        // x = 1274 is too far from the right edge, and y = 179 and y = 541 lie outside the band
        // where the slider can appear.
        foreach (string away in new[] { "move 1274 360", "move 1279 179", "move 1279 541" })
        {
            g.Run(away, "wait 0.1");
            Assert.False(slider.activeSelf, away);
        }
        // At the edge but while the menu pauses the game, the slider stays hidden; once the menu
        // is closed, (1275, 180) shows it.
        g.Run(MENU, "move 1279 360", "wait 0.1");
        Assert.False(slider.activeSelf);
        g.Run(MENU, "move 1275 180", "wait 0.1");
        Assert.True(slider.activeSelf);
    }

    [Fact]
    public void ALineThatDecidesACellRefusesOtherValuesAsErrorsInEveryGameType()
    {
        using TestGame g = new TestGame().StartGame();
        g.Run(MENU, SETTINGS, "select PanelGameTypeDropdown 2", MENU);
        NewGame(g);
        Vector2Int c = g.Ctr.fieldMan.getCenter();
        g.DragValue(2, Cell(g, c));
        g.DragValue(3, Cell(g, c, 1, 0));
        // 2 and 3 in a row force 5 into the next cell.
        Assert.Equal(5, Decided(g.Rules, c + new Vector2Int(2, 0)));
        g.DragValue(6, Cell(g, c, 2, 0));
        // The forced-against 6 is refused as an error, the cell stays empty and the error count
        // becomes 1.
        Assert.Equal(int.MinValue, Cell(g, c, 2, 0).getValue());
        Assert.Equal(1, g.Rules.getErrorCount());
        // A drag onto a filled cell changes nothing and adds no error.
        g.DragValue(4, Cell(g, c));
        Assert.Equal(2, Cell(g, c).getValue());
        Assert.Equal(1, g.Rules.getErrorCount());

        g.Run(MENU, SETTINGS, "select PanelGameTypeDropdown 1", MENU);
        int value = NewGameWithMarkedCellOneMoveAway(g);
        g.DragValue(value + 1, Cell(g, g.Rules.targetCellCoord));
        Assert.Equal(GAME_STATUS.MOVE_NOT_ALLOWED, g.Ctr.getStatus());
        // The error count reads 1 in the new game, so errors from the earlier game are not carried
        // over.
        Assert.Equal(1, g.Rules.getErrorCount());
    }
}
