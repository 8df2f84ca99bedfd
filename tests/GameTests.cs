/*
 * Plays the game through TestGame as a person would. Each test starts a game, acts by dragging
 * numbers onto cells or by running text commands (clicks on controller methods, waits, pointer
 * down, move and up), and checks the rules object, the controller status, game objects and the
 * text that Show lists. Settings are changed through MyData's index fields, and most tests then
 * start a new game with initGame. certainCell and certainValue find a cell whose value the rules
 * already fix, so a test can make a right or a wrong move without knowing the generated task.
 * emptyField clears the field so that line checks can run on numbers placed by hand.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 2: the classic game, offline, as a person plays it through the player.
/// </summary>
public class GameTests
{
    /// <summary>
    /// An empty cell well on screen that a line of three makes certain, other than the target, and
    /// its value as the rules decide it (the first certain line, ends of lines before middles).
    /// </summary>
    internal static SpriteWithText certainCell(TestGame g, out int value)
    {
        ArithmeticConstructorRules rul = g.Rules;
        SpriteBlockManager f = g.Ctr.fieldMan;
        // The margin of 3 keeps the cells certainValue reads, two steps back along each direction,
        // inside the field when a step is one cell.
        for (int x = 3; x < f.getWidth() - 3; x++)
        {
            for (int y = 3; y < f.getHeight() - 3; y++)
            {
                SpriteWithText swt = f.get(x, y);
                Vector3 p = Camera.main.WorldToScreenPoint(swt.transform.position);
                // Skips filled, readonly and target cells. It also skips cells too near the screen
                // edges or below y 220, which keeps the chosen cell clear of the band near y 135
                // where the strip is dragged in the test below.
                if (swt.hasValue() || swt.containsIntAttr("readonly") || new Vector2Int(x, y) == rul.targetCellCoord
                        || p.x < 50 || p.x > 1200 || p.y < 220 || p.y > 600)
                    continue;
                // int.MinValue, meaning nothing is certain, fails the range check, so the search
                // moves on. A certain 5 lies in -8..8 and is returned.
                value = certainValue(rul, x, y);
                if (value > -9 && value < 9)
                    return swt;
            }
        }
        // No cell fits, so the result is null with int.MinValue. A test using this result would
        // then fail on the null cell.
        value = int.MinValue;
        return null;
    }

    /// <summary>
    /// For each direction it first treats (x,y) as the last of three cells, starting two steps back
    /// (checkOneLineValue3), and then as the middle one, starting one step back
    /// (checkOneLineValue2). The first CERTAIN_TO_FILL wins. For example, with 2 at (10,10) and 3
    /// at (11,10), the cell x=12, y=10 and d=(1,0) give a line starting at (10,10), and the value
    /// is 5.
    /// </summary>
    private static int certainValue(ArithmeticConstructorRules rul, int x, int y)
    {
        SpriteWithText c;
        int value, fill;
        foreach (Vector3Int d in rul.directionToSignArr)
            if (rul.checkOneLineValue3(x - 2 * d.x, y - 2 * d.y, d.x, d.y, out value, out c, out fill) == ArithmeticConstructorRules.CELL_STATUS.CERTAIN_TO_FILL)
                return value;
        foreach (Vector3Int d in rul.directionToSignArr)
            if (rul.checkOneLineValue2(x - d.x, y - d.y, d.x, d.y, out value, out c, out fill) == ArithmeticConstructorRules.CELL_STATUS.CERTAIN_TO_FILL)
                return value;
        return int.MinValue;
    }

    [Fact]
    public void StartShowsFieldStripAndClassicTask()
    {
        using (TestGame g = new TestGame().StartGame())
        {
            ArithmeticConstructorRules rul = g.Rules;
            string shown = g.Show();
            Assert.Contains("text TxtBigMessage: You are offline", shown);
            Assert.Contains("text TargetNumberText: " + rul.targetValue, shown);
            SpriteWithText target = g.Ctr.fieldMan.get(rul.targetCellCoord);
            // The target is listed with empty text in the target colour. Replace turns the spaces
            // of ScreenOf into ", " to match the coordinate format in Show's list.
            Assert.Contains("sprite \"\" " + MyData.getMyData().TargetCellColor + " at (" + TestGame.ScreenOf(target).Replace(" ", ", ") + ")", shown);
            foreach (Vector2Int seed in rul.seedCellCoordLst)
            {
                SpriteWithText s = g.Ctr.fieldMan.get(seed);
                Assert.Contains("sprite \"" + s.getValue() + "\" " + MyData.getMyData().SeedCellColor + " at (" + TestGame.ScreenOf(s).Replace(" ", ", ") + ")", shown);
            }
            // At least one strip cell shows 0 in the choose colour.
            Assert.Contains("sprite \"0\" " + MyData.getMyData().ChooseCellColor, shown);
        }
    }

    [Fact]
    public void MoveOfCertainValueIsPaintedAndCounted()
    {
        using (TestGame g = new TestGame().StartGame())
        {
            int value;
            SpriteWithText cell = certainCell(g, out value);
            g.DragValue(value, cell);
            // One correct move fills the cell in the occupied colour, counts one move and shows
            // the undo button.
            Assert.Equal(value, cell.getValue());
            Assert.Equal(MyData.getMyData().OccupiedCellColor, cell.getColor());
            Assert.Equal(1, g.Rules.getMoveCount());
            Assert.True(g.Find("ButtonUndo").activeSelf);
        }
    }

    [Fact]
    public void WrongValueIsAnErrorThatCostsAHeart()
    {
        using (TestGame g = new TestGame().StartGame())
        {
            int value;
            SpriteWithText cell = certainCell(g, out value);
            // value + 1 differs from the only value the rules allow there, so the move counts as
            // an error and the cell stays empty.
            g.DragValue(value + 1, cell);
            Assert.False(cell.hasValue());
            Assert.Equal(1, g.Rules.getErrorCount());
            GameObject skull = g.Find("Skull");
            Assert.True(skull.activeSelf);
            Vector3 skullStart = skull.transform.position;
            // After 1.7 seconds one heart is gone and the skull has moved up and to the left.
            // After 2.5 more seconds the skull is hidden.
            g.Run("wait 1.7");
            Assert.False(g.Find("Heart4").activeSelf);
            Assert.True(g.Find("Heart3").activeSelf);
            Assert.True(skull.transform.position.x < skullStart.x && skull.transform.position.y > skullStart.y);
            g.Run("wait 2.5");
            Assert.False(skull.activeSelf);

            // more errors than hearts
            MyData.getMyData().errorCountIdx = 3;
            // Five wrong moves with errorCountIdx 3. A new game must then show all four hearts
            // again.
            for (int i = 0; i < 5; i++)
            {
                g.DragValue(value + 1, cell);
                g.Run("wait 1.7");
            }
            g.Run("click GameController.initGame");
            Assert.True(g.Find("Heart4").activeSelf);
        }
    }

    [Fact]
    public void CellNoLineReachesIsRefusedWithoutError()
    {
        using (TestGame g = new TestGame().StartGame())
        {
            Vector2Int seed = g.Rules.seedCellCoordLst[0];
            // A cell six to the left of the first seed. The test expects a move there to be
            // refused without counting a move or an error.
            SpriteWithText far = g.Ctr.fieldMan.get(seed.x - 6, seed.y);
            g.DragValue(1, far);
            Assert.False(far.hasValue());
            Assert.Equal(0, g.Rules.getErrorCount());
            Assert.Equal(0, g.Rules.getMoveCount());
        }
    }

    [Fact]
    public void TargetValueInTargetCellWins()
    {
        using (TestGame g = new TestGame().StartGame())
        {
            // Putting the target value straight into the target cell wins at once, with no lines
            // built first.
            g.DragValue(g.Rules.targetValue, g.Ctr.fieldMan.get(g.Rules.targetCellCoord));
            Assert.Equal(GAME_STATUS.YOU_WON, g.Ctr.getStatus());
            Assert.Contains("text TxtBigMessage: <b>" + MyTexts.inst().TextYouWon + "</b>", g.Show());
            float y = g.Find("TxtBigMessage").transform.position.y;
            // During one second the win message rises on screen.
            g.Run("wait 1");
            Assert.True(g.Find("TxtBigMessage").transform.position.y > y);
            Assert.True(g.Find("ButtonNewGame").activeSelf);
        }
    }

    [Fact]
    public void ReachingErrorOrMoveLimitLoses()
    {
        using (TestGame g = new TestGame().StartGame())
        {
            // With errorCountIdx 0, a single wrong move ends the game as lost.
            MyData.getMyData().errorCountIdx = 0;
            int value;
            SpriteWithText cell = certainCell(g, out value);
            g.DragValue(value + 1, cell);
            Assert.Equal(GAME_STATUS.YOU_LOST, g.Ctr.getStatus());
            Assert.Contains("text TxtBigMessage: " + MyTexts.inst().TextYouLost, g.Show());

            MyData.getMyData().errorCountIdx = 2;
            // With moveCountIdx 0, the fifth move reaches the limit. The settings are saved before
            // initGame starts the next game.
            MyData.getMyData().moveCountIdx = 0;
            MyData.getMyData().saveMyData();
            g.Run("click GameController.initGame");
            for (int i = 0; i < 5; i++)
            {
                Assert.True(g.Ctr.inGame());
                // A new certain cell is picked each time, because each move changes which cells
                // are certain. The game must still be running before each of the five moves.
                cell = certainCell(g, out value);
                g.DragValue(value, cell);
            }
            Assert.Equal(5, g.Rules.getMoveCount());
            Assert.Equal(GAME_STATUS.YOU_LOST, g.Ctr.getStatus());
        }
    }

    [Fact]
    public void UndoTakesBackLastMoveWithinTheLimit()
    {
        using (TestGame g = new TestGame().StartGame())
        {
            int value;
            SpriteWithText cell = certainCell(g, out value);
            g.DragValue(value, cell);
            g.Run("click GameController.UndoLastMove");
            Assert.False(cell.hasValue());
            Assert.Equal(0, g.Rules.getMoveCount());
            Assert.False(g.Find("ButtonUndo").activeSelf);

            // With undoCountIdx 0, undo is refused: the value stays and the status is
            // UNDO_NOT_ALLOWED.
            MyData.getMyData().undoCountIdx = 0;
            g.DragValue(value, cell);
            g.Run("click GameController.UndoLastMove");
            Assert.Equal(value, cell.getValue());
            Assert.Equal(GAME_STATUS.UNDO_NOT_ALLOWED, g.Ctr.getStatus());
        }
    }

    [Fact]
    public void NewGameMakesANewTask()
    {
        using (TestGame g = new TestGame().StartGame())
        {
            int tasks = MyData.getMyData().getTaskHistory().Count;
            ArithmeticConstructorRules old = g.Rules;
            g.Run("click GameController.initGame", "wait 0.1");
            Assert.NotSame(old, g.Rules);
            // Each new game adds one entry to the task history and a new rules object, and marks
            // the new target cell.
            Assert.Equal(tasks + 1, MyData.getMyData().getTaskHistory().Count);
            Assert.Equal(GAME_STATUS.GAME, g.Ctr.getStatus());
            Assert.True(g.Ctr.fieldMan.get(g.Rules.targetCellCoord).containsIntAttr("target"));
        }
    }

    [Fact]
    public void DraggingFieldMovesItWithinScreenAndDraggingStripScrollsIt()
    {
        using (TestGame g = new TestGame().StartGame())
        {
            Transform field = g.Ctr.fieldMan.transform;
            Vector3 start = field.position;
            // A drag of 45 pixels in x and in y moves the field by one world unit each way, so 45
            // pixels make one unit here.
            g.Run("down 200 500", "move 245 545", "up 245 545");
            Assert.Equal(start.x + 1, field.position.x, 3);
            Assert.Equal(start.y + 1, field.position.y, 3);
            // Dragging far to the right stops when the field's left edge meets the screen's left
            // edge.
            g.Run("down 200 500", "move 5000 500", "up 5000 500");
            Assert.Equal(MyUtil.ScreenPosToWorldPos(Vector3.zero).x, g.Ctr.fieldMan.getLeftLowerCornerWorldCoord().x, 3);
            // Dragging far down and left stops when the outer corner of the top-right cell meets
            // the screen's top-right corner.
            g.Run("down 200 500", "move -5000 -5000", "up -5000 -5000");
            Transform last = g.Ctr.fieldMan.get(g.Ctr.fieldMan.getWidth() - 1, g.Ctr.fieldMan.getHeight() - 1).transform;
            Vector3 screenTop = MyUtil.ScreenPosToWorldPos(new Vector3(Screen.width, Screen.height, 0));
            Assert.Equal(screenTop.x, last.position.x + last.lossyScale.x / 2, 3);
            Assert.Equal(screenTop.y, last.position.y + last.lossyScale.y / 2, 3);

            Transform strip = g.Ctr.chooseMan.transform;
            float x = strip.position.x;
            // Dragging the strip 90 pixels to the left moves it two units (90 / 45). It is not
            // counted as a move.
            g.Run("down 662 135", "move 572 135", "up 572 135");
            Assert.Equal(x - 2, strip.position.x, 3);
            Assert.Equal(0, g.Rules.getMoveCount());
        }
    }

    /// <summary>
    /// An empty field far from the task, for placing numbers by hand.
    /// </summary>
    private static SpriteBlockManager emptyField(TestGame g)
    {
        // Only the field is cleared. g.Rules keeps the task, so the rules can be called on numbers
        // placed by hand.
        g.Ctr.fieldMan.Cleanup();
        return g.Ctr.fieldMan;
    }

    [Fact]
    public void CellIsCertainFromTheEndOfALineAndFromItsMiddle()
    {
        using (TestGame g = new TestGame().StartGame())
        {
            SpriteBlockManager f = emptyField(g);
            ArithmeticConstructorRules rul = g.Rules;
            SpriteWithText c;
            int v, type;
            f.get(10, 10).setValue(2);
            f.get(11, 10).setValue(3);
            // 2 and 3 at the start of a row make the third cell certain: 2 + 3 = 5 at (12,10).
            // Read backwards from (11,10), 3 and 2 give 1 at (9,10). From the empty (12,10) the
            // status is FREE_TO_FILL.
            Assert.Equal(ArithmeticConstructorRules.CELL_STATUS.CERTAIN_TO_FILL, rul.checkOneLineValue3(10, 10, 1, 0, out v, out c, out type));
            Assert.Equal(5, v);
            Assert.Same(f.get(12, 10), c);
            Assert.Equal(ArithmeticConstructorRules.CELL_STATUS.CERTAIN_TO_FILL, rul.checkOneLineValue3(11, 10, -1, 0, out v, out c, out type));
            Assert.Equal(1, v);
            Assert.Equal(ArithmeticConstructorRules.CELL_STATUS.FREE_TO_FILL, rul.checkOneLineValue3(12, 10, 1, 0, out v, out c, out type));

            f.get(10, 20).setValue(2);
            f.get(10, 22).setValue(7);
            // With 2 at (10,20) and 7 at (10,22), the middle (10,21) must be 5, and the third out
            // value is 1. After 3 is placed at (10,19), 3 and 2 also give 5, and that value
            // becomes 2.
            Assert.Equal(ArithmeticConstructorRules.CELL_STATUS.CERTAIN_TO_FILL, rul.checkOneLineValue2(10, 20, 0, 1, out v, out c, out type));
            Assert.Equal(5, v);
            Assert.Equal(1, type);
            f.get(10, 19).setValue(3);
            Assert.Equal(ArithmeticConstructorRules.CELL_STATUS.CERTAIN_TO_FILL, rul.checkOneLineValue2(10, 20, 0, 1, out v, out c, out type));
            Assert.Equal(5, v);
            Assert.Equal(2, type);

            Assert.Equal(GAME_STATUS.MOVE_OK, rul.doMove(12, 10, 5));
            Assert.Equal("(-9,-9)(-8,-9)", f.get(12, 10).getStrAttr("source"));
        }
    }

    [Fact]
    public void TwoLinesThatDisagreeMakeAConflictThatIsRefusedWithoutError()
    {
        using (TestGame g = new TestGame().StartGame())
        {
            SpriteBlockManager f = emptyField(g);
            ArithmeticConstructorRules rul = g.Rules;
            SpriteWithText c;
            int v, type;
            f.get(10, 10).setValue(2);
            f.get(11, 10).setValue(3);
            f.get(12, 8).setValue(1);
            f.get(12, 9).setValue(1);
            // The row 2, 3 asks for 5 at (12,10), and the column 1, 1 below it asks for 2 (1 + 1).
            // After the neighbourhood is recomputed the cell is marked as a conflict, and a move
            // there is refused without counting an error.
            rul.setReadonlyForNeighbourhood(12, 9);
            Assert.True(f.get(12, 10).containsIntAttr("conflict"));
            Assert.Equal(MyData.getMyData().ConflictCellColor, f.get(12, 10).getColor());
            Assert.Equal(GAME_STATUS.MOVE_NOT_ALLOWED, rul.doMove(12, 10, 5));
            Assert.Equal(0, rul.getErrorCount());

            f.get(10, 20).setValue(2);
            f.get(10, 22).setValue(7);
            f.get(10, 19).setValue(4);
            Assert.Equal(ArithmeticConstructorRules.CELL_STATUS.CONFLICT, rul.checkOneLineValue2(10, 20, 0, 1, out v, out c, out type));
        }
    }

    [Fact]
    public void NumberBelowTheChosenRangeIsUnusable()
    {
        using (TestGame g = new TestGame().StartGame())
        {
            SpriteBlockManager f = emptyField(g);
            ArithmeticConstructorRules rul = g.Rules;
            SpriteWithText c;
            int v, type;
            f.get(10, 10).setValue(1);
            f.get(11, 10).setValue(1);
            MyData.getMyData().usedNumbersIdx = 1;
            // Read backwards from (11,10), 1 and 1 ask for 0 at (9,10). 0 is allowed with
            // usedNumbersIdx 1 and UNUSABLE with usedNumbersIdx 2, and recomputing the
            // neighbourhood then marks (9,10) as "negativ".
            Assert.Equal(ArithmeticConstructorRules.CELL_STATUS.CERTAIN_TO_FILL, rul.checkOneLineValue3(11, 10, -1, 0, out v, out c, out type));
            Assert.Equal(0, v);
            MyData.getMyData().usedNumbersIdx = 2;
            Assert.Equal(ArithmeticConstructorRules.CELL_STATUS.UNUSABLE, rul.checkOneLineValue3(11, 10, -1, 0, out v, out c, out type));
            rul.setReadonlyForNeighbourhood(11, 10);
            Assert.True(f.get(9, 10).containsIntAttr("negativ"));
        }
    }

    [Fact]
    public void GeneratorMeetsEachComplexityLevelsCriteria()
    {
        // For each complexity level 0 to 8, the lowest and highest average curvature the target
        // may report.
        float[,] curvature = { { 0, 4 }, { 0, 4 }, { 0, 4 }, { 1.25f, 3 }, { 1.25f, 3.5f }, { 1.5f, 3.5f }, { 1.75f, 3.5f }, { 2, 3.5f }, { 2, 4 } };
        using (TestGame g = new TestGame().StartGame())
        {
            MyData md = MyData.getMyData();
            for (int level = 0; level <= 8; level++)
            {
                md.gameComplexityIdx = level;
                md.saveMyData();
                g.Run("click GameController.initGame");
                // A new game is tried up to three more times while the status is GAME_OVER.
                for (int tries = 0; tries < 3 && g.Ctr.getStatus() == GAME_STATUS.GAME_OVER; tries++)
                    g.Run("click GameController.initGame");
                ArithmeticConstructorRules rul = g.Rules;
                SpriteWithText target = g.Ctr.fieldMan.get(rul.targetCellCoord);
                string solution = target.getStrAttr("solution");
                // The solution holds one part per level plus one, with the parts joined by "],[".
                // Level 0 has one part and level 8 has nine.
                Assert.Equal(level + 1, solution.Split("],[").Length);
                float curv = target.getFloatAttr("avg_curvature");
                Assert.InRange(curv, curvature[level, 0], curvature[level, 1]);
                if (level >= 5)
                    Assert.InRange(rul.targetValue, 0, 99);
                if (level >= 2)
                {
                    // From level 2, the target value set as the target's certain value must not
                    // count as a direct solution. The attribute is removed afterwards so the
                    // target is left as it was.
                    target.setIntAttr("certain_value", rul.targetValue);
                    Assert.False(rul.isDirectSolution(target));
                    target.removeIntAttr("certain_value");
                }
            }

            // nine steps can't be made within five moves
            md.moveCountIdx = 0;
            md.saveMyData();
            g.Run("click GameController.initGame");
            Assert.Contains("text TxtBigMessage: " + MyTexts.inst().TextImpossibleToGenerateTask, g.Show());
            // After 6.5 seconds the message that no task could be made is hidden.
            g.Run("wait 6.5");
            Assert.False(g.Find("TxtBigMessage").activeSelf);
        }
    }
}
