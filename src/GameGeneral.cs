/*
 * Runs one round of the arithmetic constructor game in the mode stored in MyData. It builds the
 * rules, uploads a RANDOMSEED task at game start and frames the play field around the relevant
 * cells. Each refresh turns a mouse release on the field, with a value chosen, into a move on the
 * shared rul instance, then updates the undo and new-game buttons and ends the game once the
 * controller reports game over. Status text, task text and undo all read from rul.
 * sendSaveSolution reuses the task dictionary stored at start, so a saved solution refers to the
 * same centered task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//used for
//defaultGame, especially free training
class GameGeneral : AbstractGame {
    ArithmeticConstructorGameController ctr;
    public ArithmeticConstructorRules rul;
    MyData myData;
    MyData.TYPE_OF_GAME typeOfGame;
    /// <summary>
    /// Set only by sendeTaskToServer for RANDOMSEED games and read again by sendSaveSolution.
    /// </summary>
    Dictionary<string, object> currentTaskAsDict;

    public GameGeneral(ArithmeticConstructorGameController aCtr) {
        ctr = aCtr;
        initGame();
    }

    void initGame() {
        myData = MyData.getMyData();
        typeOfGame = (MyData.TYPE_OF_GAME)myData.typeOfGameIdx;
        // The rules must exist before the next two steps, because both read seed cells, target
        // cell and target value from rul.
        rul = new ArithmeticConstructorRules(ctr, typeOfGame);
        // The upload runs only when the controller status is START.
        if (ctr.getStatus() == GAME_STATUS.START)
            sendeTaskToServer(typeOfGame, rul.seedCellCoordLst, rul.targetCellCoord, rul.targetValue, ctr.fieldMan.getCenter(),
                    rul.getSolutionString());
        setOptimalPositionOfPlayField();
    }

    /// <summary>
    /// Only RANDOMSEED and NOTARGETVALUE have a code; FREE_TRAINING yields null, which then goes out
    /// as task_type.
    /// </summary>
    string getTaskType() {
        if (typeOfGame == MyData.TYPE_OF_GAME.RANDOMSEED)
            return MyData.GameCodeByUsedNumbers[myData.usedNumbersIdx];
        else if (MyData.TYPE_OF_GAME.NOTARGETVALUE == typeOfGame)
            return "NTV";
        else
            return null;
    }

    Dictionary<string, object> getTaskAsDict(List<Vector2Int> seedCellCoordLst, Vector2Int fieldCenter, Vector2Int targetCellCoord, int targetValue) {
        Dictionary<string, object> d = new Dictionary<string, object>();
        // Coordinates are stored relative to the field center, together with the cell's value. For
        // example, a seed at (7,5) holding 3 with center (5,5) becomes (2,0,3). A SortedSet keeps
        // entries in their comparison order rather than in seed-list order, and drops any entry
        // that compares equal to one already present.
        var seedCenteredSet = new SortedSet<Vector3IntComp>();
        foreach (Vector2Int pos in seedCellCoordLst) {
            // Each seed's value is read from the field manager at that cell, not from the rules
            // object.
            int value = ctr.fieldMan.get(pos).getValue();
            seedCenteredSet.Add(new Vector3IntComp(pos.x - fieldCenter.x, pos.y - fieldCenter.y, value));
        }
        d.Add("s", seedCenteredSet);
        Debug.Log("seedCenteredSet:" + MyUtil.EnumToString(seedCenteredSet));
        // Only RANDOMSEED carries a target value; other modes send only the target cell position.
        if (typeOfGame == MyData.TYPE_OF_GAME.RANDOMSEED)
            d.Add("t", new Vector3IntComp(targetCellCoord.x - fieldCenter.x, targetCellCoord.y - fieldCenter.y, targetValue));
        else
            d.Add("t", new Vector2IntComp(targetCellCoord.x - fieldCenter.x, targetCellCoord.y - fieldCenter.y));
        return d;
    }

    void sendeTaskToServer(MyData.TYPE_OF_GAME typeOfGame, List<Vector2Int> seedCellCoordLst, Vector2Int targetCellCoord, int targetValue, Vector2Int fieldCenter, string solutionAsStr) {
        // Only RANDOMSEED tasks are sent. In other modes currentTaskAsDict stays null, and
        // sendSaveSolution serializes that null.
        if (typeOfGame == MyData.TYPE_OF_GAME.RANDOMSEED) {
            Debug.Log("sendeTaskToServer:" + typeOfGame + ", SEED:" + MyUtil.EnumToString(seedCellCoordLst) + ", TARGET:" + targetCellCoord + ", VAL:" + targetValue
                + ", SOLUTION:" + solutionAsStr + ", CENTER: " + fieldCenter);
            currentTaskAsDict = getTaskAsDict(seedCellCoordLst, fieldCenter, targetCellCoord, targetValue);
            // The task is nested as a JSON string inside the "task" field rather than as a nested
            // object.
            string taskAsJsonStr = MyJsonUtil.ToJson(currentTaskAsDict);

            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("task_type", getTaskType());
            d.Add("task", taskAsJsonStr);
            d.Add("solution", solutionAsStr);
            ctr.getNetComm().callRemoteFunction("save_task", d);
        }
    }

    void setOptimalPositionOfPlayField() {
        List<Vector2Int> optPosLst = new List<Vector2Int>();
        // Non-free modes frame every seed cell plus the target cell, while free training centers
        // on the field center only.
        if (typeOfGame != MyData.TYPE_OF_GAME.FREE_TRAINING) {
            optPosLst.AddRange(rul.seedCellCoordLst);
            optPosLst.Add(rul.targetCellCoord);
        } else {
            optPosLst.Add(ctr.fieldMan.getCenter());
        }
        ctr.setOptimalPositionOfPlayField(optPosLst);
    }
    public override string getSolutionString() {
        return rul.getSolutionString();
    }

    public override void undo() {
        rul.undoLastMove();
        // The undo button is hidden once no moves remain to undo.
        if (rul.getMoveCount() == 0)
            ctr.undoButtonGO.SetActive(false);
    }

    public override void startGame() {
        //default has no start textes
        Debug.Log("Classic starting");
        ctr.gameStatusPanelGO.SetActive(true);
        ctr.getGameStatusPanel().refresh();
    }

    /// <summary>
    /// verbose only controls the closing message; the new-game button is shown in every case.
    /// </summary>
    public override void endGame(bool verbose = true) {
        if (verbose) {
            if (ctr.getStatus() == GAME_STATUS.YOU_WON)
                ctr.animateBigMessage("<b>" + MyTexts.inst().TextYouWon + "</b>", new Color(0, 0.8f, 0), 6, 0, 1, true);
            else if (ctr.getStatus() == GAME_STATUS.YOU_LOST)
                ctr.animateBigMessage(MyTexts.inst().TextYouLost, Color.red, 6, 0, 1, true);
            else //GAME_OVER
                ctr.animateBigMessage(MyTexts.inst().TextGameOver, Color.white, 6, 0, 1, true);
        }
        ctr.newGameButtonGO.SetActive(true);
    }

    public override void refresh() {
        // While paused, input, status refresh and the game-over check are all skipped.
        if (ctr.getStatus() != GAME_STATUS.PAUSE) {
            ctr.getGameStatusPanel().refresh();

            UserActionStatus.MOUSE_STATUS ms = ctr.userActionStatus.mouseStatus;
            // A clickedValue of int.MinValue means no value was picked, so no move is made.
            if (ms == UserActionStatus.MOUSE_STATUS.MOUSE_UP_PLAY_FIELD && ctr.userActionStatus.clickedValue != int.MinValue) {
                Vector2Int cellCoord = ctr.userActionStatus.clickedPlayField;
                doMove(cellCoord.x, cellCoord.y, ctr.userActionStatus.clickedValue);
            }

            if (ctr.gameOver()) {
                endGame(verbose: true);
            }
        }
    }

    void doMove(int x, int y, int value) {
        rul.doMove(x, y, value);
        // When a move ends the game, both buttons are hidden here. The game-over check in refresh
        // then calls endGame, which shows the new-game button again.
        if (rul.getMoveCount() > 0) {
            if (ctr.gameOver()) {
                ctr.undoButtonGO.SetActive(false);
                ctr.newGameButtonGO.SetActive(false);
            } else {
                ctr.undoButtonGO.SetActive(true);
                ctr.newGameButtonGO.SetActive(true);
            }
        }
        ctr.getGameStatusPanel().refresh();
    }

    public override string getStatisticsString() {
        // A limit of int.MaxValue means unlimited, so its "/limit" suffix is left out. For
        // example, 4 moves against a limit of 20 show as 4/20, while an unlimited error count
        // shows just the count.
        int errCountLimit = MyData.ValueErrorCountArr[myData.errorCountIdx];
        int moveCountLimit = MyData.ValueMoveCountArr[myData.moveCountIdx];
        return ("<b>" + MyTexts.inst().TextScore + ":" + myData.currentScore + "</b> (" + MyTexts.inst().TextMoves +
            rul.getMoveCount() + (moveCountLimit == int.MaxValue ? "" : "/" + moveCountLimit) + " | " +
            MyTexts.inst().TextErrors +
            rul.getErrorCount() + (errCountLimit == int.MaxValue ? "" : "/" + errCountLimit) + ")");
    }

    public override string getTaskString() {
        if (typeOfGame == MyData.TYPE_OF_GAME.FREE_TRAINING) {
            return MyTexts.inst().TextFreeTraining;
        } else if (typeOfGame == MyData.TYPE_OF_GAME.NOTARGETVALUE) {
            return MyTexts.inst().TextFillMarkedCell;
        } else {
            // The target value is colored with the opposite of the panel color and substituted for
            // @TARGET@ in the task template.
            Color highlightColor = MyUtil.getOppositeColor(myData.HighPanelColor);
            string targetStr = "<color=" + MyUtil.convertColorInStdColorString(highlightColor) + ">" + rul.targetValue + "</color>";
            return MyTexts.inst().TextTaskTemplate.Replace("@TARGET@", targetStr);
        }
    }

    public override int sendSaveSolution(string solution, int moveCnt, int undoCnt, int errCnt, int timeMs) {
        Dictionary<string, object> d = new Dictionary<string, object>();
        d.Add("task_type", getTaskType());
        // In modes other than RANDOMSEED this serializes the unset currentTaskAsDict.
        d.Add("task", MyJsonUtil.ToJson(currentTaskAsDict));
        d.Add("solution", solution);
        d.Add("move_cnt", moveCnt);
        d.Add("undo_cnt", undoCnt);
        d.Add("err_cnt", errCnt);
        d.Add("time_ms", timeMs);
        // The return value is whatever callRemoteFunction returns for save_solution.
        return ctr.getNetComm().callRemoteFunction("save_solution", d);
    }
}
