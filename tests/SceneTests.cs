/*
 * Drives the Settings, Tilemap, TextProbe and EndScreen scenes through TestGame with the player's
 * commands (wait, select, type, click, down/move/up, show). It then checks the text dump from
 * Show, the screen positions of UI rects, and what was written to the prefs. Settings tests each
 * get their own prefs file from settings(), optionally seeded with JSON, and reloadPrefs points
 * PlayerPrefs back at it before reading saved values. Every test opens with a short wait so the
 * scene's start-up frames have run before anything is read, and wraps its game in using so Dispose
 * resets the runtime and deletes the prefs file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 6: the Settings, Tilemap, TextProbe and EndScreen scenes as the player builds and drives them.
/// </summary>
public class SceneTests
{
    /// <summary>
    /// A Guid in the file name gives each call its own prefs file, so no test sees another's saved
    /// values. The file is written only when JSON is given; with null, the scene starts with no
    /// file at all.
    /// </summary>
    private static TestGame settings(string prefsJson = null)
    {
        string file = Path.Combine(Path.GetTempPath(), "ac-prefs-" + Guid.NewGuid() + ".json");
        if (prefsJson != null)
            File.WriteAllText(file, prefsJson);
        return new TestGame("Settings", prefsFile: file);
    }

    /// <summary>
    /// Screen y of a UI object's top (or bottom).
    /// </summary>
    private static float y(TestGame g, string name, bool top = true)
    {
        // GetWorldCorners fills the corners clockwise from bottom-left, so index 1 is a top corner
        // and index 0 a bottom one.
        Vector3[] c = new Vector3[4];
        g.Get<RectTransform>(name).GetWorldCorners(c);
        return top ? c[1].y : c[0].y;
    }

    /// <summary>
    /// What the stored prefs hold now, as after a restart.
    /// </summary>
    private static void reloadPrefs(TestGame g)
    {
        // Sets PlayerPrefs to this game's file again, so the Get calls that follow read from that
        // file.
        PlayerPrefs.FilePath = g.PrefsFile;
    }

    // ---------- Settings ----------

    [Fact]
    public void TypeOfGameListsGameTypesWithSavedOneSelectedAndSavesPick()
    {
        // The seeded index 1 must show as the label before any pick. Selecting option 2 must
        // change the label and store 2.
        using (TestGame g = settings("{\"ints\": {\"typeOfGameIdx\": 1}}"))
        {
            g.Run("wait 0.1");
            // Options are compared as a sequence of texts, so both their order and their count
            // must match TextTypeOfGameArr.
            Assert.Equal(MyData.TextTypeOfGameArr, g.Get<TMP_Dropdown>("DropdownTypeOfGame").options.Select(o => o.text));
            Assert.Contains("text LabelTypeOfGame: " + MyData.TextTypeOfGameArr[1] + "\n", g.Show());
            g.Run("select DropdownTypeOfGame 2");
            Assert.Contains("text LabelTypeOfGame: " + MyData.TextTypeOfGameArr[2] + "\n", g.Show());
            reloadPrefs(g);
            Assert.Equal(2, PlayerPrefs.GetInt("typeOfGameIdx"));
        }
    }

    [Fact]
    public void BlockedLastTasksShowsSavedCountAndSavesPick()
    {
        using (TestGame g = settings())
        {
            // The in-memory value is set before the first frame runs, so the scene's start shows
            // 10 even though the prefs file is empty.
            MyData.getMyData().blockedLastTasksCnt = 10;
            g.Run("wait 0.1");
            Assert.Contains("text LabelBlockedLastTaskCnt: 10\n", g.Show());
            // Option index 1 stands for a count of 3, as the label and the stored value below
            // show.
            g.Run("select DropdownBlockedLastTaskCnt 1");
            Assert.Contains("text LabelBlockedLastTaskCnt: 3\n", g.Show());
            Assert.Equal(3, MyData.getMyData().blockedLastTasksCnt);
        }
    }

    [Fact]
    public void BlockedLastTasksUnknownCountFallsBackToNoneAndNoneMeansZero()
    {
        using (TestGame g = settings())
        {
            // 7 is not one of the dropdown's counts. The label falls back to "none", and the
            // in-memory count is reset to 0.
            MyData.getMyData().blockedLastTasksCnt = 7;
            g.Run("wait 0.1");
            Assert.Contains("text LabelBlockedLastTaskCnt: none\n", g.Show());
            Assert.Equal(0, MyData.getMyData().blockedLastTasksCnt);
            // Picking option 4 and then option 0 must end at "none", which stores 0 again.
            g.Run("select DropdownBlockedLastTaskCnt 4", "select DropdownBlockedLastTaskCnt 0");
            Assert.Equal(0, MyData.getMyData().blockedLastTasksCnt);
        }
    }

    [Fact]
    public void CurvatureTakesCommaOrDotAndKeepsStoredValueOnBadInput()
    {
        using (TestGame g = settings())
        {
            // "1,5" must be read with a comma as the decimal point, giving 1.5. "2.5" is read with
            // a dot. "1;7" does not parse, so curvatureFrom keeps 1.5.
            g.Run("wait 0.1", "type InputCurvatureFrom 1,5", "type InputCurvatureTo 2.5", "type InputCurvatureFrom 1;7");
            Assert.Equal(1.5f, MyData.getMyData().curvatureFrom);
            Assert.Equal(2.5f, MyData.getMyData().curvatureTo);
            reloadPrefs(g);
            Assert.Equal(1.5f, PlayerPrefs.GetFloat("curvatureFrom"));
            Assert.Equal(2.5f, PlayerPrefs.GetFloat("curvatureTo"));
            // A second game on the same prefs file runs its start-up, and curvatureTo still reads
            // 2.5 afterwards. File.Delete does not throw on a missing file, so the outer Dispose
            // deleting the same file again does no harm.
            using (new TestGame(prefsFile: g.PrefsFile).StartGame())
                Assert.Equal(2.5f, PlayerPrefs.GetFloat("curvatureTo"));
        }
    }

    [Fact]
    public void PlaySavesAndLoadsTheGame()
    {
        using (TestGame g = settings())
        {
            // Clicking Play loads the ArithmeticConstructor scene. StartGame then runs frames
            // until a game is in GAME status, and the picked index must be both in memory and in
            // the file.
            g.Run("wait 0.1", "select DropdownTypeOfGame 1", "click SettingsController.Play");
            Assert.Equal("ArithmeticConstructor", Runtime.ActiveSceneName);
            g.StartGame();
            Assert.Equal(1, MyData.getMyData().typeOfGameIdx);
            reloadPrefs(g);
            Assert.Equal(1, PlayerPrefs.GetInt("typeOfGameIdx"));
        }
    }

    [Fact]
    public void ListIsStackedFromItsTopAndColourPickerStaysHidden()
    {
        using (TestGame g = settings())
        {
            g.Run("wait 0.1");
            // Rows are listed top to bottom. The first top must sit at y 720, and each row's top
            // must equal the bottom of the row above, so there is no gap or overlap.
            string[] rows = { "TextTypeOfGame", "DropdownTypeOfGame", "DropdownBlockedLastTaskCnt", "InputCurvatureFrom", "InputCurvatureTo", "ButtonPlay" };
            Assert.Equal(720, y(g, rows[0]));
            for (int i = 1; i < rows.Length; i++)
                Assert.Equal(y(g, rows[i - 1], false), y(g, rows[i]));
            // The colour picker's clone exists in the scene but must stay inactive.
            Assert.False(g.Find("ColorPicker(Clone)").activeInHierarchy);
        }
    }

    [Fact]
    public void ListDragsUpAndDownWithinItsBounds()
    {
        using (TestGame g = settings())
        {
            // A press at y 300 dragged to y 400 must raise the first row's top from 720 to 870.
            g.Run("wait 0.1", "down 640 300", "move 640 400");
            Assert.Equal(870, y(g, "TextTypeOfGame"));
            // up at most until the last row's bottom is 10 px above the screen's bottom
            g.Run("move 640 700", "up 640 700");
            // Dragging further up stops once the last row's bottom reaches y 10.
            Assert.Equal(10, y(g, "ButtonPlay", false));
            // down at most until the first row's top is 10 px below the screen's top
            g.Run("down 640 700", "move 640 100", "up 640 100");
            // The first row starts at 720, and 10 px below the top is 720 - 10 = 710, so the
            // downward drag stops there.
            Assert.Equal(710, y(g, "TextTypeOfGame"));
        }
    }

    [Fact]
    public void ListDoesNotMoveWhileADropdownIsOpen()
    {
        using (TestGame g = settings())
        {
            // While the dropdown list is open, the same drag leaves the list at 720. After an
            // option is selected, the drag moves it to 870 again.
            g.Run("wait 0.1", "click DropdownTypeOfGame.Show", "down 640 300", "move 640 400", "up 640 400");
            Assert.Equal(720, y(g, "TextTypeOfGame"));
            g.Run("select DropdownTypeOfGame 1", "down 640 300", "move 640 400", "up 640 400");
            Assert.Equal(870, y(g, "TextTypeOfGame"));
        }
    }

    [Fact]
    public void LockResetsAndHoldsTheListAndRestoreBringsItBack()
    {
        using (TestGame g = settings())
        {
            // After the lock, SettingsList sits at the world origin and a drag does not move it.
            // Restore brings back the 720 layout and makes dragging work again.
            g.Run("wait 0.1", "click SettingsList.saveResetAndLockPosition", "down 640 300", "move 640 400", "up 640 400");
            Assert.Equal(Vector3.zero, g.Find("SettingsList").transform.position);
            g.Run("click SettingsList.restoreAndUnlockPosition");
            Assert.Equal(720, y(g, "TextTypeOfGame"));
            g.Run("down 640 300", "move 640 400", "up 640 400");
            Assert.Equal(870, y(g, "TextTypeOfGame"));
        }
    }

    // ---------- Tilemap: field cells (-5..4, -4..3) and the strip's row -6; cell (x, y) is at
    // screen (670 + 60 x, 450 + 60 y) ----------

    [Fact]
    public void TilemapShowsBlankFieldAndNumberStrip()
    {
        // The field is x -5..4 by y -4..3, 10 × 8 = 80 blank cells. Corner (-5, -4) lies at (670 -
        // 300, 450 - 240) = (370, 210), and (4, 3) at (910, 630). Strip row -6 lies at y 450 - 360
        // = 90, where cell x = 3 holds the number 3 at x 670 + 180 = 850.
        using (TestGame g = new TestGame("Tilemap"))
        {
            g.Run("wait 0.1");
            string shown = g.Show();
            Assert.Equal(80, Regex.Matches(shown, "tile blank cell").Count);
            Assert.Contains("tile blank cell (-5, -4, 0) at (370, 210)", shown);
            Assert.Contains("tile blank cell (4, 3, 0) at (910, 630)", shown);
            Assert.Contains("tile 3 cell (3, -6, 0) at (850, 90)", shown);
        }
    }

    [Fact]
    public void TilemapDragsNumberOntoFieldCell()
    {
        using (TestGame g = new TestGame("Tilemap"))
        {
            // The press on the strip's 3 first moves straight up by one cell, then to (670, 450),
            // which is field cell (0, 0), where the 3 must land.
            g.Run("wait 0.1", "down 850 90", "move 850 150", "move 670 450", "up 670 450");
            Assert.Contains("tile 3 cell (0, 0, 0) at (670, 450)", g.Show());
        }
    }

    [Fact]
    public void TilemapReleaseOffTheFieldDropsNothing()
    {
        using (TestGame g = new TestGame("Tilemap"))
        {
            g.Run("wait 0.1");
            string before = g.Show();
            // The first drag ends at x 1100, (1100 - 670) / 60 ≈ 7 cells right, past the field's
            // last column 4. The second ends at y 150, row -5, between strip and field. Neither
            // drop may change the dump.
            g.Run("down 850 90", "move 850 300", "up 1100 450", "down 850 90", "move 850 150", "up 850 150");
            Assert.Equal(before, g.Show());
        }
    }

    [Fact]
    public void TilemapDragAlongStripScrollsIt()
    {
        using (TestGame g = new TestGame("Tilemap"))
        {
            // A horizontal 120 px drag along the strip is two cells. The 0 moves from x 670 to
            // 790, and the field stays where it was.
            g.Run("wait 0.1", "down 670 90", "move 790 90", "up 790 90");
            string shown = g.Show();
            Assert.Contains("tile 0 cell (0, -6, 0) at (790, 90)", shown);
            Assert.Contains("tile blank cell (0, 0, 0) at (670, 450)", shown);
        }
    }

    [Fact]
    public void TilemapDragOnFieldMovesIt()
    {
        using (TestGame g = new TestGame("Tilemap"))
        {
            // A drag on the field by (60, 60) shifts it one cell right and one up, so cell (0, 0)
            // ends at (730, 510). The strip stays where it was.
            g.Run("wait 0.1", "down 670 450", "move 730 510", "up 730 510");
            string shown = g.Show();
            Assert.Contains("tile blank cell (0, 0, 0) at (730, 510)", shown);
            Assert.Contains("tile 0 cell (0, -6, 0) at (670, 90)", shown);
        }
    }

    [Fact]
    public void TilemapGrabbedTileStaysWithPointerAndGridsStopAtTheirEdges()
    {
        using (TestGame g = new TestGame("Tilemap"))
        {
            // scroll by two cells, then drag the grabbed 0 up: 0 is dropped, not the -2 now under the press point
            g.Run("wait 0.1", "down 670 90", "move 790 90", "move 790 300", "move 670 450", "up 670 450");
            // The 0 must land on field cell (0, 0); only the value is checked, not the screen
            // position.
            Assert.Contains("tile 0 cell (0, 0, 0)", g.Show());
            // past the field's edge (no tile there) the field does not follow
            g.Run("down 910 450", "move 1030 450", "up 1030 450");
            // Cell (4, 0) is still at x 910 after a 120 px drag to the right, so the field did not
            // move.
            Assert.Contains("tile blank cell (4, 0, 0) at (910, 450)", g.Show());
        }
    }

    // ---------- TextProbe, EndScreen ----------

    [Fact]
    public void TextProbeShowsCoordinatesRecolouredWhileGrowing()
    {
        // The first dump must hold a sprite labelled "x,y" for every x and y from 0 to 9. After
        // another 0.5 s, the "9,9" sprite's colour text must differ, and both of its screen
        // coordinates must have grown.
        using (TestGame g = new TestGame("TextProbe"))
        {
            g.Run("wait 0.1");
            string first = g.Show();
            for (int x = 0; x < 10; x++)
                for (int yy = 0; yy < 10; yy++)
                    Assert.Contains("sprite \"" + x + "," + yy + "\"", first);
            g.Run("wait 0.5");
            string later = g.Show();
            // Captures the colour text and the integer screen x and y of the "9,9" sprite. The
            // lazy .*? stops the colour at its first closing bracket.
            Regex cell = new Regex("sprite \"9,9\" (RGBA\\(.*?\\)) at \\((\\d+), (\\d+)\\)");
            Match a = cell.Match(first), b = cell.Match(later);
            Assert.NotEqual(a.Groups[1].Value, b.Groups[1].Value);
            Assert.True(int.Parse(b.Groups[2].Value) > int.Parse(a.Groups[2].Value));
            Assert.True(int.Parse(b.Groups[3].Value) > int.Parse(a.Groups[3].Value));
        }
    }

    [Fact]
    public void EndScreenSaysWhichSceneAndWaitsForQuit()
    {
        using (TestGame g = new TestGame("EndScreen"))
        {
            // Only the explicit show writes to Output here, so Output must equal exactly those two
            // lines. QuitRequested starts false because the TestGame constructor clears it, and
            // only the quit command sets it.
            g.Run("wait 0.1", "show");
            Assert.Equal("scene EndScreen\nfocus none\n", g.Output.ToString());
            Assert.False(Commands.QuitRequested);
            g.Run("quit");
            Assert.True(Commands.QuitRequested);
        }
    }
}
