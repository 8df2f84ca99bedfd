/*
 * Implements the rules of a number-grid puzzle. A cell's value must follow from two neighbours on
 * a straight line in one of eight directions: in a positive direction the third cell equals the
 * first plus the second, and in a negative one it equals the first minus the second. The
 * constructor places a random seed pattern around the board centre and, except in free training,
 * asks a TargetGenerator for a target using difficulty criteria. doMove validates a value through
 * checkMoveAllowedSetSource, which records the two input cells in a "source" attribute, then
 * re-evaluates the cells within two steps so they are locked or unlocked; undoLastMove reverses a
 * move the same way. Move, undo and error counters are compared with limits from MyData to decide
 * a win or a loss, and a reached target's solution is rebuilt by following "source" links back,
 * ordered by each cell's "order" attribute.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArithmeticConstructorRules
{
    private const bool EVERY_UNALLOWED_MOVE_IS_ERROR = false;

    /// <summary>
    /// Reasons checkMoveAllowedSetSource gives for refusing a move; doMove counts only
    /// UNALLOWED_TYPE_WRONG_VALUE as an error, while the other two only cause a light camera shake.
    /// </summary>
    private const int UNALLOWED_TYPE_READONLY = 1;
    private const int UNALLOWED_TYPE_UNCALCULABLE = 2;
    private const int UNALLOWED_TYPE_WRONG_VALUE = 3;

    /// <summary>
    /// Result of checkOneLineValue2 or checkOneLineValue3 for one cell along one line;
    /// checkSetReadOnly turns CONFLICT and UNUSABLE into a locked cell.
    /// </summary>
    public enum CELL_STATUS
    {
        FREE_TO_FILL,
        CERTAIN_TO_FILL,
        CERTAIN_TO_TARGET,
        NOT_TO_FILL,
        FILLED,
        CONFLICT,
        UNUSABLE
    }

    ArithmeticConstructorGameController ctr;
    SpriteBlockManager sbm;
    int errorCount;
    int undoCount;
    /// <summary>
    /// Absolute grid coordinates of played cells in play order; a cell's "order" attribute is its
    /// index here, so this list also drives undo, the move limit and the solution ordering.
    /// </summary>
    List<Vector2Int> moveHistory;

    /// <summary>
    /// targetCellCoord is an absolute grid coordinate passed straight to sbm.get; targetValue is
    /// compared in doMove with the value placed on that cell.
    /// </summary>
    public Vector2Int targetCellCoord;
    public int targetValue;

    /// <summary>
    /// Parallel lists filled by setSeed: entry i of each gives the absolute coordinate and the
    /// value of one seed cell, which restoreExistingSeed writes back.
    /// </summary>
    public List<Vector2Int> seedCellCoordLst;
    public List<int> seedValueLst;

    /// <summary>
    /// Rebuilt on every getSolutionAsList call; keyed by move order, so iterating it yields the
    /// solution steps in the sequence they were played.
    /// </summary>
    private SortedDictionary<int, Vector4Int> orderToCoordDict;

    float freeColorPartInCondreadonlyColor = 0.8f;

    /// <summary>
    /// 0,0 have to be excluded manually if it's set random
    /// </summary>
    int[,,] configuredSeedArr = {
        {     { 0, 0 }, { 1, 0 }, { 0, 1 }, { 1, 1} },
        { { 1, 0 },                { 0, 1 }, { 2, 1 }, { int.MinValue, int.MinValue } },
        { { 0, 0 },                { 1, 1 }, { 0, 1 }, { int.MinValue, int.MinValue } },
        { { 0, 0 },                { 1, 1 }, { 2, 0 }, { int.MinValue, int.MinValue } },
        { { 1, 0 }, { 0, 1 },                 { 1, 2 }, { int.MinValue, int.MinValue } },
        { { 0, 0 }, { 1, 0 }, { 1, 1 },                 { int.MinValue, int.MinValue } },
        { { 1, 0 }, { 1, 1 }, { 0, 1 },                 { int.MinValue, int.MinValue } },
        { { 0, 0 },                { 0, 1 }, { 1, 1 },  { int.MinValue, int.MinValue } },
        { { 0, 0 }, { 1, 0 }, { 0, 1 },                 { int.MinValue, int.MinValue } },
        { { 0, 0 }, { 1, 0 }, { 1, 1 }, { 2, 1 } },
        { { 1, 0 }, { 2, 0 }, { 0, 1 }, { 1, 1 } },
        { { 0, 0 }, { 0, 1 }, { 1, 1 }, { 1, 2 } },
        { { 0, 1 }, { 0, 2 }, { 1, 0 }, { 1, 1 } },
        { { 0, 0 }, { 1, 0 }, { 2, 1 }, { 3, 1 } },
        { { 2, 0 }, { 3, 0 }, { 0, 1 }, { 1, 1 } },
        { { 0, 0 }, { 0, 1 }, { 1, 2 }, { 1, 3 } },
        { { 1, 0 }, { 1, 1 }, { 0, 2 }, { 0, 3 } },
        { { 1, 0 }, { 1, 1 }, { 0, 1 }, { 2, 2 } },
        { { 1, 0 }, { 1, 1 }, { 0, 2 }, { 2, 1 } },
        { { 0, 0 }, { 1, 1 }, { 2, 1 }, { 1, 2 } },
        { { 2, 0 }, { 1, 1 }, { 0, 1 }, { 1, 2 } },
        { { 1, 0 }, { 2, 0 }, { 0, 1 }, { 1, 2 } },
        { { 0, 0 }, { 0, 1 }, { 1, 2 }, { 2, 1 } },
        { { 1, 0 }, { 2, 1 }, { 0, 2 }, { 1, 2 } },
        { { 1, 0 }, { 0, 1 }, { 2, 1 }, { 2, 2 } }
    };

    /// <summary>
    /// Eight line directions as (dx, dy, sign). The move checks read only dx and dy and recompute
    /// the sign, which agrees with the third component: +1 when dy &gt; 0, or when dy == 0 and dx
    /// &gt; 0, and -1 for the other four directions.
    /// </summary>
    public Vector3Int[] directionToSignArr = new Vector3Int[]{ new(1, 0, 1), new(1, 1, 1), new(0, 1, 1), new(-1, 1, 1), new(-1, 0, -1), new(-1, -1, -1), new(0, -1, -1), new(1, -1, -1) };

    private MyData myData;
    private MyData.TYPE_OF_GAME typeOfGame;

    public ArithmeticConstructorRules(ArithmeticConstructorGameController argCtr, MyData.TYPE_OF_GAME argTypeOfGame)
    {
        ctr = argCtr;
        myData = MyData.getMyData();
        typeOfGame = argTypeOfGame;
        // sbm must be taken from the controller before setRandomTask runs, because setSeed reads
        // the board centre and writes the seed cells through it.
        sbm = ctr.fieldMan;

        _ = freeColorPartInCondreadonlyColor;

        moveHistory = new();

        // Free training gets no seed or target here and starts at once; other modes report
        // NO_TASK_GENERATED when task generation returns false.
        if (typeOfGame != MyData.TYPE_OF_GAME.FREE_TRAINING)
        {
            if (setRandomTask(typeOfGame))
            {
                ctr.setStatus(GAME_STATUS.START);
            }
            else
            {
                ctr.setStatus(GAME_STATUS.NO_TASK_GENERATED);
            }
        } else
        {
            ctr.setStatus(GAME_STATUS.START);
        }
    }

    /// <summary>
    /// Resets only the counters and the move history and sets START; values and attributes already
    /// on the board are left as they are.
    /// </summary>
    public void initMeasures()
    {
        errorCount = undoCount = 0;
        moveHistory.Clear();
        ctr.setStatus(GAME_STATUS.START);
    }

    public SpriteBlockManager getManager()
    {
        return sbm;
    }

    public string getSolutionString()
    {
        // Reads the "solution" string attribute stored on the target cell; nothing is computed
        // here.
        return ctr.fieldMan.get(targetCellCoord.x, targetCellCoord.y).getStrAttr("solution");
    }

    /// <summary>
    /// Takes absolute coordinates; the callers treat int.MinValue as an empty cell.
    /// </summary>
    private int getValue(int x, int y)
    {
        return sbm.get(x, y).getValue();
    }

    public bool checkNumberCanBeUsed(int val)
    {
        // Only a lower bound is applied: a value passes when it is at least the left border of the
        // selected number range, however large it is.
        return (val >= MyData.UsedNumbersLeftBorder[myData.usedNumbersIdx]);
    }

    public CELL_STATUS checkOneLineValue3(int x, int y, int xDir, int yDir, out int filledValue, out SpriteWithText checkedSWT, out int fillingType)
    {
        checkedSWT = null;
        // Worked example of the line rule: with left 3 and middle 5, direction (1,0) gives
        // expected 8 and direction (-1,0) gives 3 - 5 = -2. fillingType is 2 when a value was
        // derived from the inputs, otherwise 0.
        int sign = (xDir >= 0 && yDir >= 0) || (xDir < 0 && yDir > 0) ? 1 : -1;

        int x1 = x + xDir;
        int y1 = y + yDir;
        int x2 = x + 2 * xDir;
        int y2 = y + 2 * yDir;

        // The cell two steps ahead is the one under test; if it already holds a value, that value
        // settles the result and the inputs are not read.
        checkedSWT = sbm.get(x2, y2);
        int currVal = checkedSWT.getValue();
        if (currVal != int.MinValue)
        {
            filledValue = currVal;
            fillingType = 0;
            return CELL_STATUS.FILLED;
        }


        // A preset "certain_value", with int.MinValue meaning none, is compared with the
        // expectation below. When an input is missing, that preset alone decides between
        // CERTAIN_TO_FILL and FREE_TO_FILL.
        filledValue = checkedSWT.getIntAttr("certain_value");

        int left = getValue(x, y); // left side
        int middle = getValue(x1, y1); // "+" in the tip of left arrow
        
        if (left == int.MinValue || middle == int.MinValue)
        {
            fillingType = 0;
            if (filledValue != int.MinValue)
            {
                return CELL_STATUS.CERTAIN_TO_FILL;
            }
            return CELL_STATUS.FREE_TO_FILL;
        }
        int expectedValue = left + (sign * middle);

        // A matching or absent certain_value is accepted, but a derived number below the allowed
        // range makes the cell UNUSABLE even though it can be computed.
        if (filledValue == int.MinValue || filledValue == expectedValue)
        {
            if (!checkNumberCanBeUsed(expectedValue))
            {
                filledValue = int.MinValue;
                fillingType = 0;
                return CELL_STATUS.UNUSABLE;
            }
            filledValue =  expectedValue;
            fillingType = 2;
            return CELL_STATUS.CERTAIN_TO_FILL;
        }
        filledValue = int.MinValue;
        fillingType = 0;
        return CELL_STATUS.CONFLICT;
    }

    public CELL_STATUS checkOneLineValue2(int x, int y, int xDir, int yDir, out int filledValue, out SpriteWithText checkedSWT, out int fillingType)
    {
        checkedSWT = null;
        // Decides the middle cell of a line from two possible triples. The triple prev, left,
        // middle gives prev + sign * left, and the triple left, middle, right gives (right - left)
        // * sign. With sign 1, left 3 and right 8, the middle must be 5; with sign -1 it is -5,
        // since 3 - (-5) = 8.
        int sign = (xDir >= 0 && yDir >= 0) || (xDir < 0 && yDir > 0) ? 1 : -1;

        int x1 = x + xDir;
        int y1 = y + yDir;
        int x2 = x + 2 * xDir;
        int y2 = y + 2 * yDir;

        int xPrev = x - xDir;
        int yPrev = y - yDir;

        checkedSWT = sbm.get(x1, y1);
        int currVal = checkedSWT.getValue();
        if (currVal != int.MinValue)
        {
            filledValue = currVal;
            fillingType = 0;
            return CELL_STATUS.FILLED;
        }


        filledValue = checkedSWT.getIntAttr("certain_value");

        int leftValue = getValue(x, y); // left side
        int rightValue = getValue(x2, y2);
        int prevValue = getValue(xPrev, yPrev);

        // Without the left cell neither triple can be formed, and without both outer cells there
        // is nothing to derive from, so only a preset certain_value can fix the cell.
        if (leftValue == int.MinValue || (prevValue == int.MinValue && rightValue == int.MinValue))
        {
            fillingType = 0;
            if (filledValue != int.MinValue)
            {
                return CELL_STATUS.CERTAIN_TO_FILL;
            }
            return CELL_STATUS.FREE_TO_FILL;
        }

        // Each expectation exists only when its outer input holds a value; int.MinValue marks one
        // that cannot be formed.
        int expectedValue0 = prevValue != int.MinValue ? prevValue + (leftValue * sign) : int.MinValue;
        int expectedValue1 = rightValue != int.MinValue ? (rightValue - leftValue) * sign : int.MinValue;

        if (expectedValue0 == int.MinValue)
        {
            if (expectedValue1 == int.MinValue)
            {
                fillingType = 0;
                if (filledValue != int.MinValue)
                {
                    return CELL_STATUS.CERTAIN_TO_FILL;
                }
                return CELL_STATUS.FREE_TO_FILL;
            }
            // Only the right-hand triple is usable: it must agree with any certain_value and fall
            // in the allowed range, and fillingType 1 records that it came from the cell ahead.
            if (filledValue == int.MinValue || filledValue == expectedValue1)
            {
                if (checkNumberCanBeUsed(expectedValue1))
                {
                    filledValue = expectedValue1;
                    fillingType = 1;
                    return CELL_STATUS.CERTAIN_TO_FILL;
                }
                filledValue = int.MinValue;
                fillingType = 0;
                return CELL_STATUS.UNUSABLE;
            }
            filledValue = int.MinValue;
            fillingType = 0;
            return CELL_STATUS.CONFLICT;
        }
        // When both triples exist they must agree with each other and with any certain_value. If
        // they disagree, the cell is a CONFLICT and filledValue keeps the certain_value read
        // above.
        if (expectedValue1 == int.MinValue || expectedValue1 == expectedValue0)
        {
            if (filledValue == int.MinValue || filledValue == expectedValue0)
            {
                if (checkNumberCanBeUsed(expectedValue0))
                {
                    filledValue = expectedValue0;
                    fillingType = 2;
                    return CELL_STATUS.CERTAIN_TO_FILL;
                }
                filledValue = int.MinValue;
                fillingType = 0;
                return CELL_STATUS.UNUSABLE;
            }
            filledValue = int.MinValue;
            fillingType = 0;
            return CELL_STATUS.CONFLICT;
        }
        fillingType = 0;
        return CELL_STATUS.CONFLICT;
    }

    public void restoreExistingSeed()
    {
        // Writes every stored seed value back to its cell with the seed colour and the readonly
        // and seed flags; setSeed must have filled both lists, index for index.
        for (int cnt = 0; cnt < seedCellCoordLst.Count; cnt++)
        {
            Vector2Int currSeedCoord = seedCellCoordLst[cnt];
            int currSeedValue = seedValueLst[cnt];
            ctr.fieldMan.get(currSeedCoord).setValue(currSeedValue).setColor(myData.SeedCellColor).setIntAttr("readonly", 1).setIntAttr("seed", 1);
         }
    }


    private void setSeed(MyData.TYPE_OF_GAME typeOfGame)
    {
        int centerX = sbm.getCenter().x;
        int centerY = sbm.getCenter().y;

        seedCellCoordLst = new();
        seedValueLst = new();


        int minSeedVal = MyData.MinSeedValue[myData.usedNumbersIdx];
        int maxSeedVal = MyData.MaxSeedValue[myData.usedNumbersIdx];

        // configuredSeedArr holds 25 patterns of up to four (x, y) offsets from the board centre,
        // and one is picked at random for each task. A pair of int.MinValue marks an unused fourth
        // slot and is skipped below.
        int seedArrIdx = MyUtil.randomIntValue(configuredSeedArr.GetLength(0));

        for (int cnt = 0; cnt < 4; cnt++)
        {
            if (configuredSeedArr[seedArrIdx, cnt, 0] != int.MinValue) {
                Vector2Int vecCurrCell = new(configuredSeedArr[seedArrIdx, cnt, 0], configuredSeedArr[seedArrIdx, cnt, 1]);
                int randomSeedValue;
                // Redraws until the value lies within [minSeedVal, maxSeedVal] and is nonzero, so
                // zero never appears as a seed.
                do
                {
                    randomSeedValue = minSeedVal + MyUtil.randomIntValue(maxSeedVal-minSeedVal+1);
                } while (randomSeedValue < minSeedVal || randomSeedValue > maxSeedVal || randomSeedValue == 0);

                sbm.get(centerX + vecCurrCell.x,
                            centerY + vecCurrCell.y)
                    .setValue(randomSeedValue)
                    .setColor(myData.SeedCellColor)
                    .setIntAttr("readonly", 1)
                    .setIntAttr("seed", 1);
                // The stored coordinate is absolute (centre plus offset), which is the form
                // restoreExistingSeed passes to fieldMan.get.
                seedCellCoordLst.Add(new Vector2Int(centerX + vecCurrCell.x, centerY + vecCurrCell.y));
                seedValueLst.Add(randomSeedValue);
            }
        }
    }

    private bool setRandomTask()
    {
        return setRandomTask(MyData.TYPE_OF_GAME.RANDOMSEED);
    }

    private bool setRandomTask(MyData.TYPE_OF_GAME typeOfGame)
    {
        // Seeds are placed in every mode before any target is generated; free training stops here
        // without a target.
        setSeed(typeOfGame);
        if (typeOfGame == MyData.TYPE_OF_GAME.FREE_TRAINING)
        {
            return true;
        }

        TargetGenerator tg = new TargetGenerator(this, ctr);

        if (typeOfGame == MyData.TYPE_OF_GAME.NOTARGETVALUE)
        {
            return tg.generateTargetNoTargetValue(myData.gameComplexityIdx);
        }

        // Difficulty index n from 0 to 8 requires exactly n + 1 solution steps. From 2 up, direct
        // solutions are excluded; from 3 up, a curvature band is added whose bounds rise with the
        // level; from 5 up, the absolute target value must be at most 99. Any other index sets no
        // criteria before generateTarget.
        switch (myData.gameComplexityIdx)
        {
            case 0:
                tg.setCriteria(TargetGenerator.CRITERIA.step_count_between, 1f, 1f);
                break;
            case 1:
                tg.setCriteria(TargetGenerator.CRITERIA.step_count_between, 2f, 2f);
                break;
            case 2:
                tg.setCriteria(TargetGenerator.CRITERIA.step_count_between, 3f, 3f)
                        .setCriteria(TargetGenerator.CRITERIA.avoid_direct_solution);
                break;
            case 3:
                tg.setCriteria(TargetGenerator.CRITERIA.step_count_between, 4f, 4f)
                        .setCriteria(TargetGenerator.CRITERIA.avoid_direct_solution)
                        .setCriteria(TargetGenerator.CRITERIA.solution_curvature_between, 1.25f, 3f);
                break;
            case 4:
                tg.setCriteria(TargetGenerator.CRITERIA.step_count_between, 5f, 5f)
                        .setCriteria(TargetGenerator.CRITERIA.avoid_direct_solution)
                        .setCriteria(TargetGenerator.CRITERIA.solution_curvature_between, 1.25f, 3.5f);
                break;
            case 5:
                // a kis target: radialis kifejezheto es a -99..99
                tg.setCriteria(TargetGenerator.CRITERIA.step_count_between, 6f, 6f)
                        .setCriteria(TargetGenerator.CRITERIA.avoid_direct_solution)
                        .setCriteria(TargetGenerator.CRITERIA.abs_target_value_between, 0f, 99f)
                        .setCriteria(TargetGenerator.CRITERIA.solution_curvature_between, 1.5f, 3.5f);

                break;
            case 6:
                tg.setCriteria(TargetGenerator.CRITERIA.step_count_between, 7f, 7f)
                        .setCriteria(TargetGenerator.CRITERIA.avoid_direct_solution)
                        .setCriteria(TargetGenerator.CRITERIA.abs_target_value_between, 0f, 99f)
                        .setCriteria(TargetGenerator.CRITERIA.solution_curvature_between, 1.75f, 3.5f);

                break;
            case 7:
                tg.setCriteria(TargetGenerator.CRITERIA.step_count_between, 8f, 8f)
                        .setCriteria(TargetGenerator.CRITERIA.avoid_direct_solution)
                        .setCriteria(TargetGenerator.CRITERIA.abs_target_value_between, 0f, 99f)
                        .setCriteria(TargetGenerator.CRITERIA.solution_curvature_between, 2f, 3.5f);
                break;
            case 8:
                tg.setCriteria(TargetGenerator.CRITERIA.step_count_between, 9f, 9f)
                        .setCriteria(TargetGenerator.CRITERIA.avoid_direct_solution)
                        .setCriteria(TargetGenerator.CRITERIA.abs_target_value_between, 0f, 99f)
                        .setCriteria(TargetGenerator.CRITERIA.solution_curvature_between, 2f, 4f);
                break;
            default:
                break;
        }
        return tg.generateTarget();
    }



    private bool checkMoveAllowedSetSource(int x, int y, int value, out int unallowedType)
    {
        // Accepts a value for cell (x, y) only when some line fixes it. The first pass treats the
        // cell as the end of a line and the second as its middle. In each pass the first direction
        // reporting CERTAIN_TO_FILL decides, so a value matching only a later direction is still
        // WRONG_VALUE. On success the two input cells, as centre-relative coordinate strings
        // joined together, go into the cell's "source" attribute.
        SpriteWithText swt = sbm.get(x, y);
        if (swt.containsIntAttr("readonly"))
        {
            unallowedType = UNALLOWED_TYPE_READONLY;
            return false;
        }
        foreach (Vector3Int dirSign in directionToSignArr)
        {
            int filledValue;
            SpriteWithText checkedSWT;
            int fillingType;
            // Starting two steps back makes (x, y) the third cell of the line, fed by the cells
            // one and two steps behind it; FILLED, FREE, CONFLICT and UNUSABLE results let the
            // loop continue.
            if (checkOneLineValue3(x - 2 * dirSign.x, y - 2 * dirSign.y, dirSign.x, dirSign.y, out filledValue, out checkedSWT, out fillingType)
                    == CELL_STATUS.CERTAIN_TO_FILL)
            {
                if (filledValue == value)
                {
                    SpriteWithText swt1 = sbm.get(x - 2 * dirSign.x, y - 2 * dirSign.y);
                    SpriteWithText swt2 = sbm.get(x - 1 * dirSign.x, y - 1 * dirSign.y);
                    Vector2Int centerVector = sbm.getCenter();
                    Debug.Log(swt + ".settingSource:" + swt1.getCenteredCoordAsString(centerVector) + swt2.getCenteredCoordAsString(centerVector));
                    swt.setStrAttr("source", swt1.getCenteredCoordAsString(centerVector) + swt2.getCenteredCoordAsString(centerVector));
                    unallowedType = 0;
                    return true;
                }
                else
                {
                    unallowedType = UNALLOWED_TYPE_WRONG_VALUE;
                    return false;
                }
            }
        } foreach(Vector3Int dirSign in directionToSignArr)
        {
            int filledValue;
            SpriteWithText checkedSWT;
            int fillingType;
            // Starting one step back makes (x, y) the middle cell; the recorded sources are its
            // neighbours on either side along this direction.
            if (checkOneLineValue2(x - 1 * dirSign.x, y - 1 * dirSign.y, dirSign.x, dirSign.y, out filledValue, out checkedSWT, out fillingType)
                    == CELL_STATUS.CERTAIN_TO_FILL)
            {
                if (filledValue == value)
                {
                    SpriteWithText swt1 = sbm.get(x - 1 * dirSign.x, y - 1 * dirSign.y);
                    SpriteWithText swt2 = sbm.get(x + 1 * dirSign.x, y + 1 * dirSign.y);
                    Vector2Int centerVector = sbm.getCenter();
                    Debug.Log(swt + ".settingSource:" + swt1.getCenteredCoordAsString(centerVector) + swt2.getCenteredCoordAsString(centerVector));
                    swt.setStrAttr("source", swt1.getCenteredCoordAsString(centerVector) + swt2.getCenteredCoordAsString(centerVector));
                    unallowedType = 0;
                    return true;
                }
                else
                {
                    unallowedType = UNALLOWED_TYPE_WRONG_VALUE;
                    return false;
                }
            }
        }
        
        // Only free training lets a value stand where no line determines it; in other modes such a
        // cell cannot be played yet.
        if (typeOfGame == MyData.TYPE_OF_GAME.FREE_TRAINING)
        {
            unallowedType = 0;
            return true;
        }
        
        unallowedType = UNALLOWED_TYPE_UNCALCULABLE;
        return false;
    }

    /// <summary>
    /// modify readonly
    /// don't call it outside class unless you don't know what you are doing
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void setReadonlyForNeighbourhood(int x, int y) {
        // The sixteen cells at distance one and two in each of the eight directions are the cells
        // whose line checks read (x, y), so their status may change when (x, y) is filled or
        // cleared.
        Vector2Int[] vecCoordArr = new Vector2Int[]{
            new(x + 1, y),new(x + 1, y + 1),new(x , y + 1),new(x - 1, y + 1),
            new(x - 1, y),new(x - 1, y - 1),new(x , y - 1),new(x + 1, y - 1),
            new(x + 2, y),new(x + 2, y + 2),new(x , y + 2),new(x - 2, y + 2),
            new(x - 2, y),new(x - 2, y - 2),new(x , y - 2),new(x + 2, y - 2)
        };
        foreach (Vector2Int vecCurrCoord in vecCoordArr)
        {
            checkSetReadOnly(vecCurrCoord.x, vecCurrCoord.y);
        }
    }
        
    /// <summary>
    /// modify readonly
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    private void checkSetReadOnly(int x, int y)
    {
        // start with the simple situation where exists a solution with existing numbers 
        SpriteWithText swt = sbm.get(x, y);
        // Cells that already hold a value, such as seeds and played cells, keep their state.
        if (swt.getValue() != int.MinValue)
        {
            return; // everything is done already
        }
        int commonFilledValue = int.MinValue;
        int filledValue;
        int fillingType;
        // Each direction is tried with (x, y) first as line end and then as line middle. Both
        // calls return the cell at (x, y) through the out parameter, so swt still refers to that
        // cell when it is marked.
        foreach (Vector3Int dirSign in directionToSignArr)
        {
            for (int i = 1; i < 3; i++)
            {
                CELL_STATUS cs;
                if (i == 1)
                {
                    cs = checkOneLineValue3(x - 2 * dirSign.x, y - 2 * dirSign.y, dirSign.x, dirSign.y, out filledValue, out swt, out fillingType);
                } else
                {
                    cs = checkOneLineValue2(x - 1 * dirSign.x, y - 1 * dirSign.y, dirSign.x, dirSign.y, out filledValue, out swt, out fillingType);
                }
                if (cs == CELL_STATUS.CONFLICT)
                {
                    swt.setIntAttr("readonly", 1).setIntAttr("conflict", 1).setColor(myData.ConflictCellColor);
                    return;
                }
                if (cs == CELL_STATUS.UNUSABLE)
                {
                    swt.setIntAttr("readonly", 1).setIntAttr("negativ", 1);
                    return;
                }
                // All lines that fix a value must agree. The first fixed value becomes the common
                // one, and a different later one marks a conflict: for example, 7 from one line
                // and 9 from another locks the cell.
                if (filledValue != int.MinValue && filledValue != commonFilledValue)
                {
                    if (commonFilledValue == int.MinValue)
                    {
                        commonFilledValue = filledValue;
                    } else
                    {
                        swt.setIntAttr("readonly", 1).setIntAttr("conflict", 1).setColor(myData.ConflictCellColor);
                        return;
                    }
                }
            }
        }
        // No line conflicts any more, so a lock previously set here for a conflict or an unusable
        // value is lifted. Cells that are readonly for other reasons keep the flag.
        if (swt.containsIntAttr("conflict") || swt.containsIntAttr("negativ"))
        {
            swt.removeIntAttr("readonly").removeIntAttr("conflict").removeIntAttr("negativ").setColor(myData.FreeCellColor);
        }
        return;
    }

    public bool isDirectSolution(SpriteWithText swt)
    {
        // Works in centre-relative coordinates. The cell must lie on y = 0, y = 1 or x = y
        // (stepping along x), or on x = 0, x = 1 or x = 1 - y (stepping along y), and its
        // certain_value must equal getFibo for its distance on that line, with sign 1 on the
        // positive side and -1 on the negative side. For example, x = 3, y = 0 needs 3, and x =
        // -2, y = 0 needs getFibo(3, -1) = 1.
        int x = swt.getIntAttr("x") - sbm.getCenter().x;
        int y = swt.getIntAttr("y") - sbm.getCenter().y;
        int targetValue = swt.getIntAttr("certain_value");
        bool isRecursive = false;
        bool stepsAlongX = false;
        bool isFibo = false;
        // The branches are tested in order, and a cell takes the first that matches; for x = 2, y
        // = -1 only the last branch applies, so it steps along y.
        if (x > 1 && ((y == 0) || (y == 1) || (x == y)))
        {
            isFibo = true;
            isRecursive = true;
            stepsAlongX = true;
        }
        else if (y > 1 && ((x == 0) || (x == 1) || (x == 1 - y)))
        {
            isFibo = true;
            isRecursive = true;
            stepsAlongX = false;
        }
        else if (x < 0 && ((y == 0) || (y == 1) || (x == y)))
        {
            isFibo = true;
            isRecursive = false;
            stepsAlongX = true;
        }
        else if (y < 0 && ((x == 0) || (x == 1) || (x == 1 - y)))
        {
            isFibo = true;
            isRecursive = false;
            stepsAlongX = false;
        }
        if (!isFibo)
        {
            return false;
        }
        // number of steps, but keep negativ sign!
        int steps = (stepsAlongX ? x : y);
        // Negative positions are shifted by one before use: -1 maps to 2, -2 to 3 and -3 to 4.
        if (steps < 0)
        {
            // transform the number to the counter part, by formula: ... -4,-3,-2,-1,1,2 ...
            steps = -(steps - 1);
        }
        // isRecursive = 1 yes 0 no
        // steps = 1..., signs =  n->n*n-1 n-1->n*n-1-n n-2 -> n*n-1-n+n-1 ...n-m                       n-m-> n*n + [-1]*m ... -1 1 ...
        // m = sign

        if (targetValue == getFibo(steps, (isRecursive ? 1 : -1)))
        {
            return true;
        }
        return false;
    }

    private int getFibo(int n, int sign)
    {
        // Generalised Fibonacci with both starting terms 1, where each new term is the term before
        // last plus sign times the last. With sign 1, n = 1 to 5 gives 1, 2, 3, 5, 8; with sign -1
        // it gives 1, 0, 1, -1, 2. Any n below 2 returns 1.
        int last2steps = 1;
        int lastStep = 1;
        for (int i = 2; i <= n; i++)
        {
            int tmp = lastStep;
            lastStep = last2steps + (sign * lastStep);
            last2steps = tmp;
        }
        return lastStep;
    }

    public int getErrorCount()
    {
        return errorCount;
    }

    public int getUndoCount()
    {
        return undoCount;
    }

    public int getMoveCount()
    {
        return moveHistory.Count;
    }

    public int getMaxErrorCount()
    {
        return MyData.ValueErrorCountArr[myData.errorCountIdx];
    }

    public int getMaxUndoCount()
    {
        return MyData.ValueUndoCountArr[myData.undoCountIdx];
    }

    public int getMaxMoveCount()
    {
        return MyData.ValueMoveCountArr[myData.moveCountIdx];
    }

    public string getLastMove()
    {
        // Formats the latest move as centre-relative coordinates and the value now in that cell.
        // With centre (10, 10) and a last move at (12, 9) holding 7, it returns "(2,-1)->7"; with
        // no moves it returns an empty string.
        if (moveHistory.Count == 0)
        {
            return "";
        }
        Vector2Int centerVector = sbm.getCenter();
        Vector2Int lastMove = moveHistory[moveHistory.Count - 1];
        return "(" + (lastMove.x - centerVector.x) + "," + (lastMove.y - centerVector.y) + ")" + "->" + sbm.get(lastMove.x, lastMove.y).getValue();
    }

    private bool checkMoveErrorUndoStatus()
    {
        // Returns false as soon as any counter is strictly above its limit, so reaching a limit
        // exactly still passes here, whereas doMove ends the game on reaching it.
        if (errorCount > MyData.ValueErrorCountArr[myData.errorCountIdx])
        {
            return false;
        }
        if (undoCount > MyData.ValueUndoCountArr[myData.undoCountIdx])
        {
            return false;
        }
        if (moveHistory.Count > MyData.ValueMoveCountArr[myData.moveCountIdx])
        {
            return false;
        }
        return true;
    }

    private bool TargetExists(MyData.TYPE_OF_GAME tog)
    {
        // Every mode except free training has a target cell; only modes that are neither free
        // training nor NOTARGETVALUE also have a target value.
        return (tog != MyData.TYPE_OF_GAME.FREE_TRAINING);
    }

    private bool TargetValueExists(MyData.TYPE_OF_GAME tog)
    {
        return (tog != MyData.TYPE_OF_GAME.FREE_TRAINING && tog != MyData.TYPE_OF_GAME.NOTARGETVALUE);
    }

    public GAME_STATUS doMove(int x, int y, int value)
    {
        // Plays value at absolute cell (x, y), returns the new status and also pushes it to the
        // controller. A cell already locked is refused before any line check and costs no error.
        SpriteWithText swt = sbm.get(x, y);
        if (swt.containsIntAttr("readonly"))
        {
            return setStatusAndReturn(GAME_STATUS.MOVE_NOT_ALLOWED);
        }

        int unallowedType = 0;
        if (checkMoveAllowedSetSource(x, y, value, out unallowedType))
        {
            // The cell's "order" is the history length before it is appended, so orders run 0, 1,
            // 2 in play sequence, matching indexes in moveHistory.
            swt.setValue(value).setIntAttr("readonly", 1).setColor(myData.OccupiedCellColor).setIntAttr("order", moveHistory.Count);
            moveHistory.Add(new Vector2Int(x, y));
            // Neighbours are re-evaluated after the value is placed, so cells that now conflict or
            // would fall below the allowed range get locked.
            setReadonlyForNeighbourhood(x, y);
            if (TargetExists(typeOfGame))
            {
                SpriteWithText targetSwt = sbm.get(targetCellCoord);
                // Reaching the target ends the game only when no target value is required or the
                // placed value equals targetValue. A wrong value on the target falls through to
                // the move-limit check like any other move.
                if (swt == targetSwt)
                {
                    targetSwt.setColor(myData.TargetCellColor);
                    if (TargetValueExists(typeOfGame))
                    {
                        if (targetSwt.getValue() == targetValue)
                        {
                            // Elapsed time since the controller's start timestamp is sent with the
                            // solution string and the counters, and the returned score change is
                            // applied before the win is reported.
                            TimeSpan diff = System.DateTime.Now - ctr.startGameTs;
                            int milliseconds = (int)diff.TotalMilliseconds;
                            string solution = getSolutionAsString(swt);
                            int scoreChange = ctr.currentGame.sendSaveSolution(solution,
                                                                       moveHistory.Count, 
                                                                       undoCount, 
                                                                       errorCount, 
                                                                       milliseconds);

                            ctr.updateScoreByResponse(scoreChange);
                            return setStatusAndReturn(GAME_STATUS.YOU_WON);
                        }
                    } else
                    {
                        return setStatusAndReturn(GAME_STATUS.YOU_WON);
                    }
                }
            }
            // The limit is tested with >=, so the move that reaches it ends the game: a win in
            // free training, a loss otherwise.
            if (moveHistory.Count >= MyData.ValueMoveCountArr[myData.moveCountIdx])
            {
                if (typeOfGame == MyData.TYPE_OF_GAME.FREE_TRAINING)
                {
                    return setStatusAndReturn(GAME_STATUS.YOU_WON);
                }
                else
                {
                    return setStatusAndReturn(GAME_STATUS.YOU_LOST);
                }
            }
            return setStatusAndReturn(GAME_STATUS.MOVE_OK);
        } else 
        {
            // Only a value that contradicts a determined line counts as an error and can lose the
            // game; locked or undeterminable cells only get the smaller shake.
            if (unallowedType == UNALLOWED_TYPE_WRONG_VALUE)
            {
                errorCount++;
                ctr.getGameObjectUtil().shakeObject(ctr.CameraGO, 1f, new Vector2(-0.15f, -0.15f), new Vector2(0.15f, 0.15f), 0.03f, 0.03f);

                ctr.getGameStatusPanel().proceedError(this);

                if (errorCount >= MyData.ValueErrorCountArr[myData.errorCountIdx])
                {
                    return setStatusAndReturn(GAME_STATUS.YOU_LOST);
                }
            } else 
            {
                ctr.getGameObjectUtil().shakeObject(ctr.CameraGO, 0.5f,
                                                new Vector2(-0.1f, -0.1f), new Vector2(0.1f, 0.1f),
                                                0.02f, 0.02f);
            }
            return setStatusAndReturn(GAME_STATUS.MOVE_NOT_ALLOWED);
        }
    }

    private GAME_STATUS setStatusAndReturn(GAME_STATUS st)
    {
        ctr.setStatus(st);
        return st;
    }

        public GAME_STATUS undoLastMove()
    {
        // Undo is refused when there is nothing to take back or when one more undo would exceed
        // the limit. The counter is incremented first and rolled back on refusal, so a refused
        // undo is not counted.
        if (moveHistory.Count == 0)
        {
            return setStatusAndReturn(GAME_STATUS.UNDO_NOT_ALLOWED);
        }

        if (++undoCount > MyData.ValueUndoCountArr[myData.undoCountIdx])
        {
            undoCount--;
            return setStatusAndReturn(GAME_STATUS.UNDO_NOT_ALLOWED);
        }

        Vector2Int lastMove = moveHistory[moveHistory.Count - 1];
        moveHistory.RemoveAt(moveHistory.Count - 1);
        // The cell is emptied and unlocked, and then its neighbours are re-evaluated, which
        // unlocks cells that conflicted only because of this value.
        sbm.get(lastMove).removeValue().setColor(myData.FreeCellColor).removeIntAttr("readonly");
        setReadonlyForNeighbourhood(lastMove.x, lastMove.y);
        if (TargetExists(typeOfGame))
        {
            // The target colour is reapplied, since undoing a move on the target cell has just
            // given it the free colour.
            sbm.get(targetCellCoord).setColor(myData.TargetCellColor);
        }
        return setStatusAndReturn(GAME_STATUS.UNDO_OK);
    }

    /// <summary>
    /// meghívni ha a célmezőben van a célpálca
    /// </summary>
    /// <param name="swt"></param>
    /// <returns></returns>
    public List<Vector4Int> getSolutionAsList(SpriteWithText swt)
    {
        // Collects the played cells that led to swt in play order, then appends an entry for swt
        // built from its first two sources. Passing false keeps swt out of the dictionary under
        // its own order so that it comes last. If swt has no source, putSwtIntoDict stores it
        // through getV4IfromFirstSwt and the list ends there.
        List<Vector4Int> retVal = new();

        orderToCoordDict = new();
        putSwtIntoDict(swt, false);

        Vector2Int centerVector = sbm.getCenter();
        foreach(KeyValuePair<int,Vector4Int> e in orderToCoordDict)
        {
            retVal.Add(e.Value);
        }

        if (!swt.containsStrAttr("source"))
        {
            return retVal;
        }
        List<SpriteWithText> swtSource = getSwtListByStringCoord(swt.getStrAttr("source"));
        // The final entry needs at least two parsed sources, because createToAndDirFromTwoFroms
        // takes the first two.
        if (swtSource.Count > 1)
        {
            Vector4Int vecToDirFirstTwoCell = 
                Vector4Int.createToAndDirFromTwoFroms(
                        swtSource[0].getCenteredCoord(centerVector),
                        swtSource[1].getCenteredCoord(centerVector),
                        swt.getCenteredCoord(centerVector));
            retVal.Add(vecToDirFirstTwoCell);
        }
        return retVal;
    }

    /// <summary>
    /// call it always over the seed
    /// </summary>
    /// <param name="swt"></param>
    private void putSwtIntoDict(SpriteWithText swt, bool putItselfToo)
    {
        // Walks source links depth-first back from a cell. A cell reached through a source whose
        // order reads int.MinValue is skipped and not followed further. A cell with a source is
        // stored as an entry built from its first two sources before each source is visited; a
        // cell without a source is stored through getV4IfromFirstSwt.
        int order = swt.getIntAttr("order");
        Vector2Int centerVector = sbm.getCenter();
        if (order != int.MinValue || !putItselfToo)
        {
            // The ContainsKey check keeps a cell used as a source by several later cells from
            // being added or walked twice.
            if (!orderToCoordDict.ContainsKey(order))
            {
                if (swt.containsStrAttr("source"))
                {
                    List<SpriteWithText> swsLst = getSwtListByStringCoord(swt.getStrAttr("source"));
                    if (putItselfToo)
                    {
                        Vector4Int vecToDirFirstTwoCell =
                                Vector4Int.createToAndDirFromTwoFroms(
                                        swsLst[0].getCenteredCoord(centerVector),
                                        swsLst[1].getCenteredCoord(centerVector),
                                        swt.getCenteredCoord(centerVector));
                        orderToCoordDict.Add(order, vecToDirFirstTwoCell);
                    }
                    foreach (SpriteWithText innerSwt in swsLst)
                    {
                        putSwtIntoDict(innerSwt, true);
                    }
                } else
                {
                    orderToCoordDict.Add(order, getV4IfromFirstSwt(swt));
                }
            }
        }
    }

    private List<SpriteWithText> getSwtListByStringCoord(string strCoord)
    {
        // Parses a concatenated coordinate string from the front, feeding each remainder back in
        // until parsing fails; for a "source" value this yields the cells in the order they were
        // written.
        List<SpriteWithText> swtLst = new();
        SpriteWithText swtRetVal;

        while ((swtRetVal = getSwtByStringCoord(strCoord, out strCoord)) != null)
        {
            swtLst.Add(swtRetVal);
        }
        return swtLst;
    }

    private SpriteWithText getSwtByStringCoord(string strCoord, out string remainder)
    {
        bool parsedValueFine;
        Vector2Int targetCoord = MyUtil.stringToVector2Int(strCoord, out parsedValueFine, out remainder);
        if (!parsedValueFine)
        {
            return null;
        }
        // Stored coordinates are relative to the board centre, so the centre is added back before
        // the lookup.
        return sbm.get(targetCoord.x + sbm.getCenter().x, targetCoord.y + sbm.getCenter().y);
    }

    /// <summary>
    /// bizonyos mutatok eseteben nem lesz jo hogy egy nagyon specialis esetben 0,1 helyzetbe fog belepni
    /// </summary>
    /// <param name="swt"></param>
    /// <returns></returns>
    private Vector4Int getV4IfromFirstSwt(SpriteWithText swt)
    {
        // Gives a cell without a source a step of length two pointing outward along its line: rows
        // y = 0 or 1 and columns x = 0 or 1, plus the four diagonal cells (2,2), (-1,2), (-1,-1)
        // and (2,-1). For x = 3, y = 1 the result is (3, 1, 2, 0); any other position yields all
        // zeros.
        Vector2Int centerVector = sbm.getCenter();
        int x = swt.getIntAttr("x") - centerVector.x;
        int y = swt.getIntAttr("y") - centerVector.y;
        if (x > 1 && (y == 0 || y == 1))
        {
            return new Vector4Int(x, y, 2, 0);
        }
        if (x < 0 && (y == 0 || y == 1))
        {
            return new Vector4Int(x, y, -2, 0);
        }
        if (y > 1 && (x == 0 || x == 1))
        {
            return new Vector4Int(x, y, 0, 2);
        }
        if (y < 0 && (x == 0 || x == 1))
        {
            return new Vector4Int(x, y, 0, -2);
        }
        if (x == 2 && y == 2)
        {
            return new Vector4Int(x, y, 2, 2);
        }
        if (x == -1 && y == 2)
        {
            return new Vector4Int(x, y, -2, 2);
        }
        if (x == -1 && y == -1)
        {
            return new Vector4Int(x, y, -2, -2);
        }
        if (x == 2 && y == -1)
        {
            return new Vector4Int(x, y, 2, -2);
        }
        return new Vector4Int(0, 0, 0, 0);
    }

    public string getSolutionAsString(SpriteWithText swt)
    {
        List<Vector4Int> solution = getSolutionAsList(swt);
        return getSolutionAsString(solution);
    }

    public string getSolutionAsString(List<Vector4Int> solLst)
    {
        // Builds a bracketed list of each entry's centre-relative x and y, skipping seed cells.
        // Entries (2, 0) and (3, 0) give "[[2,0],[3,0]]", and an empty or all-seed list gives
        // "[]".
        string retVal = "[";
        string delim = "";
        foreach (Vector4Int v4i in solLst)
        {
            if (!sbm.get(v4i.x + sbm.getCenter().x, v4i.y + sbm.getCenter().y).containsIntAttr("seed"))
            {
                retVal += delim + "[" + v4i.x + "," + v4i.y + "]";
                delim = ",";
            }
        }
        return retVal + "]";
    }

    public float getAverageSolutionCurvature(List<Vector4Int>sol)
    {
        // Mean of Vector4Int.complexityDistance over consecutive pairs of entries; a list with
        // fewer than two entries returns 0, which avoids dividing by zero.
        Vector2Int centerCoord = sbm.getCenter();
        float retVal = 0f;
        int cnt = 0;
        for (int i = 1; i < sol.Count; i++)
        {
            retVal += Vector4Int.complexityDistance(sol[i - 1], sol[i]);
            cnt++;
        }
        return (cnt == 0) ? 0 : retVal / cnt;
    }
}
