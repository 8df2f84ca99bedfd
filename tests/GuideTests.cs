/*
 * Walks the in-game tutorial as a player would, through TestGame commands such as clicks, waits
 * and value drags. After each step it checks which guide panels, texts and buttons are active, and
 * what the example field cells hold. The waits give the guide time to bring up its timed content
 * before the assertions run. One test goes through all nine phases in German. Three shorter tests
 * jump straight to the exercises of phases 2, 4 and 5 through startAtPhase and check that the
 * guide refuses wrong values.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Issue 5: the tutorial, offline, as a person takes it through the player.
/// </summary>
public class GuideTests
{
    /// <summary>
    /// Every test here leaves a phase through this command; a phase's forward button only appears
    /// once its content or its exercise is done.
    /// </summary>
    const string FORW = "click GuideObjectManager.ButtonForwClicked";
    /// <summary>
    /// The colour the guide puts on cells that wait for input in tasks 1 and 3; it is compared with
    /// getColor by exact equality, so all components must match.
    /// </summary>
    static readonly Color GREEN = new Color(0.7f, 1, 0.6f);

    static GuideObjectManager gom(TestGame g)
    {
        return g.Get<GuideObjectManager>("GuideObjectManager");
    }

    /// <summary>
    /// Uses activeInHierarchy, so an object under a hidden parent counts as hidden here, unlike the
    /// activeSelf check in MenuTests.
    /// </summary>
    static bool active(TestGame g, string name)
    {
        return g.Find(name).activeInHierarchy;
    }

    /// <summary>
    /// Phase n's panel is the only one shown.
    /// </summary>
    static void assertPhase(TestGame g, int n)
    {
        // The loop covers GuidePanel0 to GuidePanel8; for n = 3 only GuidePanel3 may be active and
        // the other eight must be hidden.
        Assert.Equal(n, gom(g).phase);
        for (int i = 0; i < 9; i++)
            Assert.Equal(i == n, active(g, "GuidePanel" + i));
    }

    /// <summary>
    /// The field cell (dx, dy) away from the cell under the viewport point (vx, vy), where the
    /// guide puts its examples.
    /// </summary>
    static SpriteWithText cell(TestGame g, float vx, float vy, int dx, int dy)
    {
        // Offsets are in field cell coordinates from the cell under the viewport point. Each phase
        // uses its own point (0.5/0.5, 0.15/0.43, 0.6/0.5, 0.65/0.3), so a test only hits the
        // guide's cells when it uses that phase's point.
        Vector2Int o = g.Ctr.fieldMan.findSwtCoordOfViewPortPoint(vx, vy);
        return g.Ctr.fieldMan.get(o.x + dx, o.y + dy);
    }

    /// <summary>
    /// The tutorial started from the menu; phase n - 1 is set and forward pressed, so phase n
    /// starts from its first step.
    /// </summary>
    static TestGame startAtPhase(int n)
    {
        TestGame g = new TestGame().StartGame();
        // Setting phase n - 1 and then pressing forward runs phase n's start the same way as
        // reaching it normally; for n = 2 this sets phase 1 and forwards into phase 2. The caller
        // disposes the returned game.
        g.Run("click MenuContainer.ClickTutorial", "wait 0.1", "click GuideObjectManager.setPhase " + (n - 1), FORW);
        assertPhase(g, n);
        return g;
    }

    static void assertCorrectShown(TestGame g, bool shown)
    {
        Assert.Equal(shown, g.Show().Contains("text TxtBigMessage: " + MyTexts.inst().TextCorrect));
        // Hiding the message means the next call cannot pass on a stale "correct" text from an
        // earlier drag.
        g.Find("TxtBigMessage").SetActive(false);
    }

    [Fact]
    public void TutorialRunsThroughItsNinePhasesAndEndsInTheMenu()
    {
        using (TestGame g = new TestGame().StartGame())
        {
            // The language is switched to German before the tutorial starts, so every text check
            // below runs against the German MyTexts.
            g.Run("click UserManager.changeCurrentLanguage de", "wait 0.1", "click MenuContainer.ClickTutorial", "wait 0.1");
            MyTexts t = MyTexts.inst();
            Assert.Equal("de", MyTexts.getLang());
            assertPhase(g, 0);
            // Before the 2.4 s wait the welcome text and Cat02 are still hidden; they only appear
            // after a delay.
            Assert.False(active(g, "WelcomeTxt01") || active(g, "Cat02"));
            g.Run("wait 2.4");
            string shown = g.Show();
            Assert.Contains("text TmprGuideGameTitle: " + t.TextGameRules, shown);
            Assert.Contains("text WelcomeTxt01: " + t.TextWelcomeToArithmeticConstructor, shown);
            Assert.True(active(g, "Cat02"));
            Assert.False(active(g, "ButtonGuideForw") || active(g, "ButtonGuideBack"));
            // the status panel's texts contrast with its colour
            Color panel = g.Get<Image>("GuideStatusPanel").color;
            foreach (string label in new[] { "TextGuideBack", "TextGuideForw", "TmprGuideGameTitle" })
                Assert.Equal(SpriteWithText.getOppositeColor(panel), g.Get<TextMeshProUGUI>(label).color);

            // After 7 s in total the playfield text is shown and the forward button appears for
            // the first time.
            g.Run("wait 4.6");
            Assert.Contains("text ThisIsAPlayFieldTxt00: " + t.TextThisIsAPlayField, g.Show());
            Assert.True(active(g, "ButtonGuideForw"));

            g.Run(FORW, "wait 8.4");
            assertPhase(g, 1);
            Assert.True(active(g, "ButtonGuideBack") && active(g, "ButtonGuideForw"));
            Assert.Contains("text ThereCanBeVariousSeedTxt11: " + t.TextThereAreVariousSeeds, g.Show());
            // Phase 1's example seed sits at offset (2, 1) from the centre cell and holds 2 in the
            // seed colour.
            Assert.Equal("2", cell(g, 0.5f, 0.5f, 2, 1).getText());
            Assert.Equal(MyData.getMyData().SeedCellColor, cell(g, 0.5f, 0.5f, 2, 1).getColor());

            g.Run(FORW, "wait 10.6");
            assertPhase(g, 2);
            Assert.True(active(g, "Task1Img20"));
            // Task 1 keeps forward hidden until -5 is at offset (5, 0) and 4 is at (3, 2); the
            // short wait lets the button appear afterwards.
            Assert.False(active(g, "ButtonGuideForw"));
            g.DragValue(-5, cell(g, 0.5f, 0.5f, 5, 0));
            g.DragValue(4, cell(g, 0.5f, 0.5f, 3, 2));
            g.Run("wait 0.1");
            Assert.True(active(g, "ButtonGuideForw"));

            g.Run(FORW, "wait 10.4");
            assertPhase(g, 3);
            Assert.True(active(g, "PlusSchema34"));
            Assert.Contains("text TheseAreNotTxt33: " + t.TextAnTheseOnesAreNot, g.Show());
            Assert.True(active(g, "ButtonGuideForw"));
            // Going back to phase 2 keeps forward active, so an exercise that is already solved
            // stays solved.
            g.Run("click GuideObjectManager.ButtonBackClicked");
            assertPhase(g, 2);
            Assert.True(active(g, "ButtonGuideForw"));
            g.Run(FORW);
            assertPhase(g, 3);

            g.Run(FORW, "wait 0.1");
            assertPhase(g, 4);
            Assert.False(active(g, "PlusSchema34"));
            Assert.True(active(g, "Task2Img40"));
            Assert.Contains("text Task2Txt4000: " + t.TextGuideTask2, g.Show());
            // Each triple is {dx, dy, value} relative to the cell under viewport point (0.15,
            // 0.43); all nine must be placed before forward appears.
            int[][] triples = { new[] { 2, 0, 5 }, new[] { 2, 3, 4 }, new[] { 5, 0, 1 }, new[] { 5, 4, 4 }, new[] { 9, 1, -1 },
                                new[] { 9, 4, 7 }, new[] { 12, 1, -2 }, new[] { 13, 3, 4 }, new[] { 17, 2, -1 } };
            foreach (int[] v in triples)
                g.DragValue(v[2], cell(g, 0.15f, 0.43f, v[0], v[1]));
            g.Run("wait 0.1");
            Assert.True(active(g, "ButtonGuideForw"));

            g.Run(FORW, "wait 4.2");
            assertPhase(g, 5);
            Assert.True(active(g, "Task3Image50") && active(g, "PlusSchema52"));
            // chain is declared below; its seven steps go in this order, with offsets from the
            // cell under (0.6, 0.5).
            foreach (int[] v in chain)
                g.DragValue(v[2], cell(g, 0.6f, 0.5f, v[0], v[1]));
            g.Run("wait 0.1");
            Assert.True(active(g, "ButtonGuideForw"));

            g.Run(FORW, "wait 4.3");
            assertPhase(g, 6);
            // Phases 6 and 7 need no input, only their waits.
            Assert.Contains("text NoConflictAllowedTxt62: " + t.TextNoSettingAllowedIfConflict, g.Show());
            Assert.True(active(g, "ButtonGuideForw"));

            g.Run(FORW, "wait 6.4");
            assertPhase(g, 7);
            Assert.Contains("text SolutionTxt72: " + t.TextSolutionColumn, g.Show());
            // The solution example shows 8 at offset (2, 4) from the cell under (0.65, 0.3).
            Assert.Equal("8", cell(g, 0.65f, 0.3f, 2, 4).getText());
            Assert.True(active(g, "ButtonGuideForw"));

            g.Run(FORW, "wait 0.1");
            assertPhase(g, 8);
            shown = g.Show();
            // Phase 8 ends the guide: the title switches to the end text, a second big message
            // follows after 2.2 s, the game status becomes GAME_OVER and both navigation buttons
            // are hidden.
            Assert.Contains("text TmprGuideGameTitle: " + t.TextEndOfGuide, shown);
            Assert.Contains("text TxtBigMessage: <b>Du hast den Startkurs absolviert</b>", shown);
            g.Run("wait 2.2");
            Assert.Contains("text TxtBigMessage: <b>Drücke den Button in der rechten oberen Ecke", g.Show());
            Assert.Equal(GAME_STATUS.GAME_OVER, g.Ctr.getStatus());
            Assert.False(active(g, "ButtonGuideForw") || active(g, "ButtonGuideBack"));

            // Because the game is over, the menu button opens the off-game menu.
            g.Run("click MenuContainer.ClickActivateDeactiveMenuOnOffGame");
            Assert.True(active(g, "PanelMenuOffGame"));
            Assert.Contains("text TextNewGame: " + t.TextNewGame, g.Show());
        }
    }

    /// <summary>
    /// Each entry is {dx, dy, value}. Task3TakesTheChainOnlyInOrder shows that only the next step's
    /// cell accepts its value, and that each step's cell is green before it is filled.
    /// </summary>
    static readonly int[][] chain = { new[] { 1, 2, 2 }, new[] { 2, 2, 2 }, new[] { 2, 3, 3 }, new[] { 2, 4, 5 },
                                      new[] { 3, 4, 5 }, new[] { 1, 4, 0 }, new[] { 0, 4, 5 } };

    [Fact]
    public void Task1TakesMinusFiveOnGreenAndFourOnBlueOnly()
    {
        using (TestGame g = startAtPhase(2))
        {
            // The same 10.6 s wait as in the full run lets phase 2 lay out its task.
            g.Run("wait 10.6");
            SpriteWithText green = cell(g, 0.5f, 0.5f, 5, 0), blue = cell(g, 0.5f, 0.5f, 3, 2);
            Assert.Equal(GREEN, green.getColor());
            // Swapped values, and a right value in the neighbouring cell (4, 0), all leave the
            // cells empty and show no "correct" message.
            g.DragValue(4, green);
            g.DragValue(-5, blue);
            g.DragValue(-5, cell(g, 0.5f, 0.5f, 4, 0));
            Assert.Equal(new[] { "", "", "" }, new[] { green.getText(), blue.getText(), cell(g, 0.5f, 0.5f, 4, 0).getText() });
            assertCorrectShown(g, false);
            g.DragValue(-5, green);
            Assert.Equal("-5", green.getText());
            assertCorrectShown(g, true);
            // One correct cell is not enough: forward stays hidden until the blue cell holds 4 as
            // well.
            Assert.False(active(g, "ButtonGuideForw"));
            g.DragValue(4, blue);
            g.Run("wait 0.1");
            Assert.Equal("4", blue.getText());
            Assert.True(active(g, "ButtonGuideForw"));
        }
    }

    [Fact]
    public void Task2TakesEachTripleValueOnlyInItsOwnCell()
    {
        using (TestGame g = startAtPhase(4))
        {
            // These are the first two triples, (2, 0) → 5 and (2, 3) → 4.
            SpriteWithText first = cell(g, 0.15f, 0.43f, 2, 0), second = cell(g, 0.15f, 0.43f, 2, 3);
            g.DragValue(4, first);    // wrong number
            g.DragValue(5, second);   // right number of another cell
            Assert.Equal("", first.getText() + second.getText());
            assertCorrectShown(g, false);
            g.DragValue(5, first);
            g.DragValue(5, first);    // a placed triple is not taken twice
            Assert.Equal("5", first.getText());
            assertCorrectShown(g, true);
            // After the first accepted triple, subPhase reads 1.
            Assert.Equal(1, gom(g).subPhase);
            g.DragValue(4, second);
            g.DragValue(1, cell(g, 0.15f, 0.43f, 5, 0));
            g.DragValue(4, cell(g, 0.15f, 0.43f, 5, 4));
            g.DragValue(-1, cell(g, 0.15f, 0.43f, 9, 1));
            g.DragValue(7, cell(g, 0.15f, 0.43f, 9, 4));
            g.DragValue(-2, cell(g, 0.15f, 0.43f, 12, 1));
            g.DragValue(4, cell(g, 0.15f, 0.43f, 13, 3));
            // With eight of the nine triples placed, forward is still hidden; the last one, (17,
            // 2) → -1, brings it up.
            Assert.False(active(g, "ButtonGuideForw"));
            g.DragValue(-1, cell(g, 0.15f, 0.43f, 17, 2));
            g.Run("wait 0.1");
            Assert.True(active(g, "ButtonGuideForw"));
        }
    }

    [Fact]
    public void Task3TakesTheChainOnlyInOrder()
    {
        using (TestGame g = startAtPhase(5))
        {
            // The same 4.2 s wait as in the full run lets phase 5 set up its chain.
            g.Run("wait 4.2");
            g.DragValue(3, cell(g, 0.6f, 0.5f, 1, 2));   // wrong number
            g.DragValue(2, cell(g, 0.6f, 0.5f, 2, 2));   // right number of the next step
            Assert.Equal("", cell(g, 0.6f, 0.5f, 1, 2).getText() + cell(g, 0.6f, 0.5f, 2, 2).getText());
            assertCorrectShown(g, false);
            // Each step's cell must be green and forward hidden before the drag; forward only
            // shows after all seven steps.
            for (int i = 0; i < chain.Length; i++)
            {
                SpriteWithText c = cell(g, 0.6f, 0.5f, chain[i][0], chain[i][1]);
                Assert.Equal(GREEN, c.getColor());
                Assert.False(active(g, "ButtonGuideForw"));
                g.DragValue(chain[i][2], c);
                Assert.Equal(chain[i][2].ToString(), c.getText());
                assertCorrectShown(g, true);
            }
            g.Run("wait 0.1");
            Assert.True(active(g, "ButtonGuideForw"));
        }
    }
}
