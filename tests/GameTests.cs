using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 2: the classic game, offline, as a person plays it through the player.
/// </summary>
public class GameTests
{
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
            Assert.Contains("sprite \"\" " + g.Ctr.fieldMan.get(rul.targetCellCoord).getColor() + " at (" + TestGame.ScreenOf(target).Replace(" ", ", ") + ")", shown);
            foreach (Vector2Int seed in rul.seedCellCoordLst)
            {
                SpriteWithText s = g.Ctr.fieldMan.get(seed);
                Assert.Contains("sprite \"" + s.getValue() + "\" " + MyData.getMyData().SeedCellColor + " at (" + TestGame.ScreenOf(s).Replace(" ", ", ") + ")", shown);
            }
            Assert.Contains("sprite \"0\" " + MyData.getMyData().ChooseCellColor, shown);
        }
    }
}
