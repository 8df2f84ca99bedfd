using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 2: the classic game, offline, as a person plays it through the player.
/// </summary>
public class GameTests
{
    /// <summary>
    /// An empty cell on screen that a line of three makes certain, other than the target, and its
    /// value (within the strip's shown part).
    /// </summary>
    private static SpriteWithText certainCell(TestGame g, out int value)
    {
        ArithmeticConstructorRules rul = g.Rules;
        SpriteBlockManager f = g.Ctr.fieldMan;
        for (int x = 3; x < f.getWidth() - 3; x++)
        {
            for (int y = 3; y < f.getHeight() - 3; y++)
            {
                SpriteWithText swt = f.get(x, y);
                if (swt.hasValue() || swt.containsIntAttr("readonly") || new Vector2Int(x, y) == rul.targetCellCoord)
                    continue;
                foreach (Vector3Int d in rul.directionToSignArr)
                {
                    SpriteWithText c;
                    int fill;
                    if (rul.checkOneLineValue3(x - 2 * d.x, y - 2 * d.y, d.x, d.y, out value, out c, out fill) == ArithmeticConstructorRules.CELL_STATUS.CERTAIN_TO_FILL
                        && value > -8 && value < 8)
                        return swt;
                }
            }
        }
        value = int.MinValue;
        return null;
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
            Assert.Contains("sprite \"\" " + MyData.getMyData().TargetCellColor + " at (" + TestGame.ScreenOf(target).Replace(" ", ", ") + ")", shown);
            foreach (Vector2Int seed in rul.seedCellCoordLst)
            {
                SpriteWithText s = g.Ctr.fieldMan.get(seed);
                Assert.Contains("sprite \"" + s.getValue() + "\" " + MyData.getMyData().SeedCellColor + " at (" + TestGame.ScreenOf(s).Replace(" ", ", ") + ")", shown);
            }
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
            g.DragValue(value + 1, cell);
            Assert.False(cell.hasValue());
            Assert.Equal(1, g.Rules.getErrorCount());
            GameObject skull = g.Find("Skull");
            Assert.True(skull.activeSelf);
            Vector3 skullStart = skull.transform.position;
            g.Run("wait 1.7");
            Assert.False(g.Find("Heart4").activeSelf);
            Assert.True(g.Find("Heart3").activeSelf);
            Assert.True(skull.transform.position.x < skullStart.x && skull.transform.position.y > skullStart.y);
            g.Run("wait 2.5");
            Assert.False(skull.activeSelf);
        }
    }

    [Fact]
    public void CellNoLineReachesIsRefusedWithoutError()
    {
        using (TestGame g = new TestGame().StartGame())
        {
            Vector2Int seed = g.Rules.seedCellCoordLst[0];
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
            g.DragValue(g.Rules.targetValue, g.Ctr.fieldMan.get(g.Rules.targetCellCoord));
            Assert.Equal(GAME_STATUS.YOU_WON, g.Ctr.getStatus());
            Assert.Contains("text TxtBigMessage: <b>" + MyTexts.inst().TextYouWon + "</b>", g.Show());
            float y = g.Find("TxtBigMessage").transform.position.y;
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
            MyData.getMyData().errorCountIdx = 0;
            int value;
            SpriteWithText cell = certainCell(g, out value);
            g.DragValue(value + 1, cell);
            Assert.Equal(GAME_STATUS.YOU_LOST, g.Ctr.getStatus());
            Assert.Contains("text TxtBigMessage: " + MyTexts.inst().TextYouLost, g.Show());

            MyData.getMyData().errorCountIdx = 2;
            MyData.getMyData().moveCountIdx = 0;
            MyData.getMyData().saveMyData();
            g.Run("click GameController.initGame");
            for (int i = 0; i < 5; i++)
            {
                Assert.True(g.Ctr.inGame());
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
            g.Run("down 200 500", "move 245 545", "up 245 545");
            Assert.Equal(start.x + 1, field.position.x, 3);
            Assert.Equal(start.y + 1, field.position.y, 3);
            g.Run("down 200 500", "move 5000 500", "up 5000 500");
            Assert.Equal(MyUtil.ScreenPosToWorldPos(Vector3.zero).x, g.Ctr.fieldMan.getLeftLowerCornerWorldCoord().x, 3);

            Transform strip = g.Ctr.chooseMan.transform;
            float x = strip.position.x;
            g.Run("down 662 135", "move 572 135", "up 572 135");
            Assert.Equal(x - 2, strip.position.x, 3);
            Assert.Equal(0, g.Rules.getMoveCount());
        }
    }
}
