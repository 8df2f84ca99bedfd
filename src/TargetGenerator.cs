/*
 * Picks a target cell on the board for the arithmetic puzzle, either a random cell some rings out
 * from the seed cells or a cell whose value follows from the seeds and that meets the configured
 * criteria. Criteria are added through setCriteria and checked in order by matchAllCriteria.
 * generateTarget derives certain values from seed pairs, grows candidate rings around the seeds,
 * and then either accepts a certain-valued candidate as the target or places it as a move so that
 * new certain values spread outward. Cells touched during the search are recorded in usedSwtLst so
 * clearAllUsedSwt can strip the temporary attributes once a try ends or a target is chosen.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Class to generate the target on the mainField
/// </summary>
class TargetGenerator
{
    /// <summary>
    /// Use one or combination of the criteria which the target must fulfill
    /// </summary>
    public enum CRITERIA
    {
        /// <summary>
        /// Parameters arrive as floats from setCriteria; the integer criteria round them with
        /// Convert.ToInt32, while the curvature bounds are compared as floats.
        /// </summary>
        abs_target_value_between,   // two params
        avoid_direct_solution,      // no params
        step_count_between,         // two params
        solution_curvature_between, // two params
    }

    /// <summary>
    /// The two failure results lead to different paths in generateTarget: NO_MORE_STEPS_POSSIBLE
    /// abandons the current try, while NO_MATCH places the candidate as a move and the search goes
    /// on.
    /// </summary>
    private enum MATCH_RESULT
    {
        MATCH,              // criteria matched, target found, solution saved
        NO_MATCH,           // some criterion did not match, try another target candidate
        NO_MORE_STEPS_POSSIBLE // step-count criteria can not match because stucked between low and upper bound
    }

    /// <summary>
    /// Upper limit on the number of neighbour rings grown around the seeds in
    /// generateTargetNoTargetValue.
    /// </summary>
    public const int MAX_STEP_COUNT_NO_TARGET = 8;

    /// <summary>
    /// Criteria and their parameter triples live in two lists with matching indices, so entry i of
    /// one belongs to entry i of the other.
    /// </summary>
    private List<CRITERIA> activeCriteriaLst;
    private List<float[]> criteriaParamLst;                                 // needed by linear search algorithm for target
    private int xCenter, yCenter;
    private SpriteBlockManager sbm;
    private ArithmeticConstructorRules rules;
    private ArithmeticConstructorGameController ctr;
    private MyData myData;
    private List<SpriteWithText> usedSwtLst = new List<SpriteWithText>();   // these sprites must be freed at end of target calculation
    /// <summary>
    /// Incremented before each placed move in doMoveRecalcList, so the first placed cell gets order
    /// 1.
    /// </summary>
    private int moveOrder;                                                  // for marking sprites where we visit

    public TargetGenerator(ArithmeticConstructorRules argRules, ArithmeticConstructorGameController argCtr)
    {
        myData = MyData.getMyData();
        rules = argRules;
        ctr = argCtr;
        sbm = rules.getManager();
        activeCriteriaLst = new List<CRITERIA>();
        criteriaParamLst = new List<float[]>();
    }


    /// <summary>
    /// Returns this so calls can be chained; the same criterion may be added more than once and
    /// each copy is checked. Parameters a criterion does not need stay at Int32.MinValue.
    /// </summary>
    public TargetGenerator setCriteria(CRITERIA crit, float param1 = Int32.MinValue, float param2 = Int32.MinValue, float param3 = Int32.MinValue)
    {
        criteriaParamLst.Add(new float[] { param1, param2, param3 });
        activeCriteriaLst.Add( crit);
        return this;
    }


    /// <summary>
    /// Chebyshev distance to the centre, where the centre is treated as a 2x2 block: offsets to the
    /// right or above are first reduced by one. E.g. centre (5,5) and cell (7,3): x gives 2-1=1, y
    /// gives |-2|=2, result 2.
    /// </summary>
    private int getDist1(int x, int y)
    {
        int xrel = x - sbm.getCenter().x;
        int yrel = y - sbm.getCenter().y;
        int xroute = xrel <= 0 ? 0 : 1; // distance function for target circle
        int yroute = yrel <= 0 ? 0 : 1;
        return Mathf.Max(Mathf.Abs(xrel - xroute), Mathf.Abs(yrel - yroute));    // direct line, straight or diagonally to seed center
    }


    /// <summary>
    /// Runs through all criteria and checks whether the circle step sprite fulfils all criteria for target
    /// </summary>
    /// <param name="swt"></param>
    /// <returns></returns>
    private MATCH_RESULT matchAllCriteria( SpriteWithText swt)
    {
        // A null candidate counts as NO_MORE_STEPS_POSSIBLE, which ends the current try instead of
        // asking for another candidate.
        if (swt == null)
        {
            return MATCH_RESULT.NO_MORE_STEPS_POSSIBLE;
        }
        // Computed lazily and shared, so step_count_between and solution_curvature_between
        // traverse the solution at most once per call.
        List<Vector4Int> solutionList = null;
        // check all active criteria
        for (int i = 0; i < activeCriteriaLst.Count; i++)
        {
            CRITERIA crit = activeCriteriaLst[i];
            float[] critParams = criteriaParamLst[i];
            // The value compared is the derived certain_value, not a displayed value.
            int targetValue = swt.getIntAttr( "certain_value");
            switch (crit)
            {
                case CRITERIA.abs_target_value_between:
                    // Both bounds are inclusive; e.g. parameters 10 and 50 accept values 10
                    // through 50.
                    if (targetValue < Convert.ToInt32(critParams[0]) || targetValue > Convert.ToInt32(critParams[1]))
                    {
                        return MATCH_RESULT.NO_MATCH;
                    }
                    break;
                case CRITERIA.avoid_direct_solution:
                    if (rules.isDirectSolution(swt))
                    {
                        return MATCH_RESULT.NO_MATCH;
                    }
                    break;
                case CRITERIA.step_count_between:
                    if( solutionList == null)
                    {
                        solutionList = rules.getSolutionAsList(swt);
                    }
                    int stepCount = solutionList.Count;
                    int low = Convert.ToInt32(critParams[0]);
                    int high = Convert.ToInt32(critParams[1]);
                    if (stepCount < low || stepCount > high)
                    {
                        // Too many steps ends the current try in generateTarget, while too few
                        // lets the candidate be played as a move so the search continues. E.g.
                        // with bounds 3 and 5, a 6-step solution ends the try and a 2-step one
                        // continues.
                        return stepCount > high ? MATCH_RESULT.NO_MORE_STEPS_POSSIBLE : MATCH_RESULT.NO_MATCH;
                    }
                    break;
                case CRITERIA.solution_curvature_between:                   // this check takes some time because solutionList is traversed.
                    if (solutionList == null)
                    {
                        solutionList = rules.getSolutionAsList(swt);
                    }
                    float avgCurvature = rules.getAverageSolutionCurvature(solutionList);
                    // Written with negated comparisons so a NaN average fails the test and counts
                    // as no match.
                    if( !(avgCurvature >= critParams[0]) || !(avgCurvature <= critParams[1]))
                    {
                        return MATCH_RESULT.NO_MATCH;
                    }
                    break;
            }
        }
        return MATCH_RESULT.MATCH; // all crits are matching
    }


    /// <summary>
    /// Gets a list of circle number dist1 sprites
    /// </summary>
    /// <param name="dist1"></param>
    /// <returns></returns>
    private List<SpriteWithText> getDist1StripeCircle(int dist1)
    {
        // The corners span a square ring around the 2x2 centre block. E.g. dist1 0 yields just the
        // four centre cells, dist1 1 yields the twelve cells of the 4x4 border.
        Vector2Int southWestCorner = new Vector2Int(sbm.getCenter().x - dist1, sbm.getCenter().y - dist1);
        Vector2Int northEastCorner = new Vector2Int(sbm.getCenter().x + dist1 + 1, sbm.getCenter().y + dist1 + 1); // upper border excluded
        List<SpriteWithText> lst = new List<SpriteWithText>();
        // northern and southern border
        for (int x = southWestCorner.x; x <= northEastCorner.x; x++)
        {
            // Each border cell is checked before it joins the list, and readonly cells are left
            // out.
            SpriteWithText swtFromMem = sbm.get(x, southWestCorner.y);
            // skip if really used already, either with number or with marked special data
            if (!swtFromMem.containsIntAttr("readonly"))
            {
                lst.Add(swtFromMem); 
            }
            swtFromMem = sbm.get(x, northEastCorner.y);
            if (!swtFromMem.containsIntAttr("readonly"))
            {
                lst.Add(swtFromMem);
            }
        }
        // eastern and western border
        for (int y = southWestCorner.y + 1; y <= northEastCorner.y - 1; y++)
        {
            // corners already done in prev loop
            // skip if really used already, either with number or with marked special data
            SpriteWithText swtFromMem = sbm.get(southWestCorner.x, y);
            // The y range excludes the two rows already covered by the first loop, so corner cells
            // are not listed twice.
            if (!swtFromMem.containsIntAttr("readonly"))
            {
                lst.Add(swtFromMem);
            }
            swtFromMem = sbm.get(northEastCorner.x, y);
            if (!swtFromMem.containsIntAttr("readonly"))
            {
                lst.Add(swtFromMem);
            }
        }
        return lst;
    }


    /// <summary>
    /// Drop the already used items, count the certain values
    /// </summary>
    /// <param name="swtLst"></param>
    /// <returns></returns>
    private int arrangeCandidateListGetCertainCount( List<SpriteWithText> swtLst)
    {
        // Filters the list in place: cells that already hold a value or are flagged readonly,
        // conflict or negativ go to usedSwtLst for later cleanup, the rest stay in order, and the
        // certain_value cells among them are counted. Since conflict and negativ cells are dropped
        // here, the count matches the indexing used by getCertainCandidate.
        List<SpriteWithText> tmpSwtLst = new List<SpriteWithText>();
        int cntCertainValues = 0;
        foreach (SpriteWithText swt in swtLst)
        {
            if (swt != null)
            {
                if (swt.hasValue() || swt.containsIntAttr("readonly") || swt.containsIntAttr("conflict") || swt.containsIntAttr("negativ"))
                {
                    usedSwtLst.Add(swt);
                    continue;
                }
                tmpSwtLst.Add(swt);
                if (swt.containsIntAttr("certain_value"))
                {
                    cntCertainValues++;
                }
            }
            else
            {
                // Null entries are logged and dropped from the list.
                Debug.Log("swt is null");
            }
        }
        // The caller's list object is refilled rather than replaced, so references held by
        // generateTarget stay valid.
        swtLst.Clear();
        swtLst.AddRange(tmpSwtLst);

        return cntCertainValues;
    }


    private SpriteWithText getCertainCandidate(List<SpriteWithText> swtLst, int idx)
    {
        // Returns the idx-th qualifying cell, counting from zero in list order, or null when fewer
        // than idx+1 qualify. E.g. idx 1 over qualifying cells A, B, C gives B.
        int j = -1;
        foreach (SpriteWithText swt in swtLst)
        {
            if (swt.containsIntAttr("certain_value") && !swt.containsIntAttr("conflict") && !swt.containsIntAttr("negativ"))
            {
                j++;
                if (j == idx)
                {
                    return swt;
                }
            }
        }
        return null;
    }


    /// <summary>
    /// Clean sprites on the mainField
    /// </summary>
    /// <param name="swtFix"></param>
    private void cleanAllExceptSeedAnd(SpriteWithText swtFix)
    {
        // Resets every cell on the board: all int attributes are cleared, x and y are written back
        // because other methods read positions from these attributes, and the free colour is
        // applied.
        for (int x = 0; x < sbm.getWidth(); x++)
        {
            for (int y = 0; y < sbm.getHeight(); y++)
            {
                SpriteWithText swtAct = sbm.get(x, y);
                swtAct.clearIntAttr().setIntAttr("x", x).setIntAttr("y", y).setColor( myData.FreeCellColor);
            }
        }
    }


    private bool doMoveRecalcList( List<SpriteWithText> candidateList, SpriteWithText swt)
    {
        // Removed before the border check, so a candidate too near the edge is gone from the list
        // even when false is returned.
        candidateList.Remove(swt);
        int xm = swt.getIntAttr("x");
        int ym = swt.getIntAttr("y");

        // Line checks reach two cells away in each direction, so cells within two of any edge are
        // refused. E.g. on a 10-wide board only x from 2 to 7 passes.
        if (xm < 2 || xm >= sbm.getWidth() - 2 ||
            ym < 2 || ym >= sbm.getHeight() - 2)
        {
            return false;
        }

        if (!usedSwtLst.Contains(swt))
        {
            usedSwtLst.Add(swt);
        }

        int cval = swt.getIntAttr("certain_value");
        // The candidate is played: its certain value becomes the shown value, it is locked as
        // readonly and it gets the next move number.
        swt.setValue(cval).setIntAttr("readonly", 1).setIntAttr("order", ++moveOrder);
        // jetzt alle Richtungsmoeglichkeiten entdecken in die naechste Beischriftung
        Vector3Int[] dirArr = rules.directionToSignArr;
        // For each direction both a two-cell and a three-cell line pattern are checked from the
        // new value, marking neighbouring cells as conflicting, unusable or certain to fill.
        for (int i = 0; i < dirArr.Length; i++)
        {
            Vector3Int dir = dirArr[i];
            int valueC;
            SpriteWithText swtc;
            int fillingType;
            // Two-cell line check: fillingType says which end gets the derived value, and the source
            // pair is recorded to match.
            ArithmeticConstructorRules.CELL_STATUS stat = rules.checkOneLineValue2(xm, ym, dir.x, dir.y, out valueC, out swtc, out fillingType);
            if (stat == ArithmeticConstructorRules.CELL_STATUS.CONFLICT)
            {
                // A conflicting cell is locked and loses its certain value, so it can no longer be
                // picked as a candidate.
                swtc.setIntAttr("conflict", 1).setIntAttr("readonly", 1).removeIntAttr("certain_value");
                if (!usedSwtLst.Contains(swtc))
                {
                    usedSwtLst.Add(swtc);
                }
            }
            else if (stat == ArithmeticConstructorRules.CELL_STATUS.UNUSABLE)
            {
                swtc.setIntAttr("negativ", 1).setIntAttr("readonly", 1).removeIntAttr("certain_value");
                if (!usedSwtLst.Contains(swtc))
                {
                    usedSwtLst.Add(swtc);
                }
            }
            else if (stat == ArithmeticConstructorRules.CELL_STATUS.CERTAIN_TO_FILL)
            {
                // With fillingType 1 the sources are this cell and the cell two steps along the
                // direction; with fillingType 2 they are the cell one step back and this cell.
                if (fillingType == 1)
                {
                    SpriteWithText src1 = sbm.get(xm, ym);
                    SpriteWithText src2 = sbm.get(xm + 2 * dir.x, ym + 2 * dir.y);
                    string src = src1.getCenteredCoordAsString(sbm.getCenter()) + src2.getCenteredCoordAsString(sbm.getCenter());
                    swtc.setIntAttr("certain_value", valueC).setStrAttr("source", src);
                    if (!usedSwtLst.Contains(swtc))
                    {
                        usedSwtLst.Add(swtc);
                    }
                }
                else if (fillingType == 2)
                {
                    SpriteWithText src1 = sbm.get(xm - dir.x, ym - dir.y);
                    SpriteWithText src2 = sbm.get(xm, ym);
                    string src = src1.getCenteredCoordAsString(sbm.getCenter()) + src2.getCenteredCoordAsString(sbm.getCenter());
                    swtc.setIntAttr("certain_value", valueC).setStrAttr("source", src);
                    if (!usedSwtLst.Contains(swtc))
                    {
                        usedSwtLst.Add(swtc);
                    }
                }
            }

            // For the three-cell pattern the recorded sources are this cell and the next one along
            // the direction; CERTAIN_TO_FILL with fillingType 0 sets nothing.
            stat = rules.checkOneLineValue3(xm, ym, dir.x, dir.y, out valueC, out swtc, out fillingType);
            if (stat == ArithmeticConstructorRules.CELL_STATUS.CONFLICT)
            {
                swtc.setIntAttr("conflict", 1).setIntAttr("readonly", 1).removeIntAttr("certain_value");
                if (!usedSwtLst.Contains(swtc))
                {
                    usedSwtLst.Add(swtc);
                }
            }
            if (stat == ArithmeticConstructorRules.CELL_STATUS.UNUSABLE)
            {
                swtc.setIntAttr("negativ", 1).setIntAttr("readonly", 1).removeIntAttr("certain_value");
                if (!usedSwtLst.Contains(swtc))
                {
                    usedSwtLst.Add(swtc);
                }
            }
            else if (stat == ArithmeticConstructorRules.CELL_STATUS.CERTAIN_TO_FILL && fillingType != 0)
            {
                SpriteWithText src1 = sbm.get(xm, ym);
                SpriteWithText src2 = sbm.get(xm + dir.x, ym + dir.y);
                string src = src1.getCenteredCoordAsString(sbm.getCenter()) + src2.getCenteredCoordAsString(sbm.getCenter());
                swtc.setIntAttr("certain_value", valueC).setStrAttr("source", src);
                if (!usedSwtLst.Contains(swtc))
                {
                    usedSwtLst.Add(swtc);
                }
            }
        }
        // True means the move was placed and the surrounding cells were updated.
        return true;
    }


    private void setCertainValue(SpriteWithText src1, SpriteWithText src2, int x, int y, int certval)
    {
        SpriteWithText swt = sbm.get(x, y);
        // Cells already marked conflicting or unusable keep that state; later values for them are
        // ignored.
        if (swt.containsIntAttr("conflict") || swt.containsIntAttr("negativ"))
        {
            return;                 // already conflict
        }
        int xCenter = sbm.getCenter().x;
        int yCenter = sbm.getCenter().y;
        int tmpCertval = swt.getIntAttr("certain_value");
        // Int32.MinValue from getIntAttr is treated as the cell having no certain value yet.
        if (tmpCertval == Int32.MinValue)
        {
            // A value the rules reject marks the cell negativ instead of being stored.
            if (!rules.checkNumberCanBeUsed(certval))
            {
                swt.setIntAttr("negativ", 1);
                if (!usedSwtLst.Contains(swt))
                {
                    usedSwtLst.Add(swt);
                }
                return;
            }
            // The source string holds both source positions relative to the board centre, e.g.
            // (-1,0)(0,0).
            swt.setIntAttr("certain_value", certval)
                .setStrAttr("source", "(" + (src1.getX() - xCenter) + "," + (src1.getY() - yCenter) + ")"
                                    + "(" + (src2.getX() - xCenter) + "," + (src2.getY() - yCenter) + ")");
        }
        else if (tmpCertval != certval)
        {
            // Two different derived values for one cell make it a conflict; an equal value leaves
            // the cell as it is.
            swt.setIntAttr("conflict", 1).removeIntAttr("certain_value");
        }
        if (!usedSwtLst.Contains(swt))
        {
            usedSwtLst.Add(swt);
        }
    }


    private bool oneLineWithDistance(SpriteWithText el1, SpriteWithText el2, int distance)
    {
        // True when the cells lie exactly distance apart on a row, column or diagonal. E.g. (3,3)
        // and (5,5) with distance 2 is true, (3,3) and (5,4) is false; identical cells pass for
        // distance 0.
        int dx = el1.getIntAttr("x") - el2.getIntAttr("x");
        int dy = el1.getIntAttr("y") - el2.getIntAttr("y");
        int dxAbs = Math.Abs(dx);
        int dyAbs = Math.Abs(dy);
        if ((dxAbs == distance && dyAbs == distance) ||
            (dxAbs == distance && dyAbs == 0) ||
            (dxAbs == 0 && dyAbs == distance))
        {
            return true;
        }
        return false;
    }


    private bool isPositivDirection( SpriteWithText el1, SpriteWithText el2) {
        // True when el2 lies in a higher row than el1, or in the same row to its right. E.g. el1
        // (3,3), el2 (4,3) is true; el2 (4,2) is false.
        int dx = el2.getIntAttr("x") - el1.getIntAttr("x");
        int dy = el2.getIntAttr("y") - el1.getIntAttr("y");
        return dy > 0 || (dy == 0 && dx > 0);        
    }


    /// <summary>
    /// Given coordinates build pairs and use as src for setCertainValue
    /// </summary>
    /// <param name="coordLst"></param>
    private void setCertainValuesFromCoordList(List<Vector2Int> coordLst)
    {
        // Every unordered pair of seed cells is examined once; pairs that are neither adjacent nor
        // two apart on a line are ignored.
        for (int i = 0; i < coordLst.Count - 1; i++)
        { 
            for (int j = i+1; j < coordLst.Count; j++) {
                SpriteWithText swt1 = sbm.get(coordLst[i].x, coordLst[i].y);
                SpriteWithText swt2 = sbm.get(coordLst[j].x, coordLst[j].y);
                if ( oneLineWithDistance( swt1, swt2, 1)) {
                    // newPos2 is one step beyond swt2 away from swt1, and newPos1 one step beyond
                    // swt1 away from swt2.
                    Vector2Int newPos2 = new Vector2Int( swt2.getIntAttr("x") * 2 - swt1.getIntAttr("x"), 
                                                         swt2.getIntAttr("y") * 2 - swt1.getIntAttr("y"));
                    Vector2Int newPos1 = new Vector2Int(swt1.getIntAttr("x") * 2 - swt2.getIntAttr("x"),
                                                         swt1.getIntAttr("y") * 2 - swt2.getIntAttr("y"));
                    if (isPositivDirection(  swt1, swt2)) {

                        // Along the positive direction each cell equals the sum of the two before
                        // it. E.g. swt1 (4,4)=3 and swt2 (5,4)=5 give 8 at (6,4) and 2 at (3,4),
                        // forming 2, 3, 5, 8.
                        setCertainValue( swt1, swt2, newPos2.x, newPos2.y, swt1.getValue() + swt2.getValue());
                        setCertainValue( swt2, swt1, newPos1.x, newPos1.y, swt2.getValue() - swt1.getValue());

                    }
                    else
                    {
                        // Same rule with the roles swapped, since here swt1 lies after swt2.
                        setCertainValue( swt1, swt2, newPos2.x, newPos2.y, swt1.getValue() - swt2.getValue());
                        setCertainValue( swt2, swt1, newPos1.x, newPos1.y, swt2.getValue() + swt1.getValue());
                   }
                } else if (oneLineWithDistance(swt1, swt2, 2))
                {
                    // Cells two apart enclose a middle cell whose value is the later minus the
                    // earlier; e.g. 3 at (4,4) and 8 at (6,4) give 5 at (5,4).
                    Vector2Int newPos = new Vector2Int( (swt1.getX() + swt2.getX()) / 2, (swt1.getY() + swt2.getY()) / 2);
                    if (isPositivDirection(swt1, swt2))
                    {
                        setCertainValue( swt1, swt2, newPos.x, newPos.y, swt2.getValue() - swt1.getValue());
                    }
                    else
                    {
                        setCertainValue( swt1, swt2, newPos.x, newPos.y, swt1.getValue() - swt2.getValue());
                    }
                }
            }
        }
    }


    private void addIfNotExists<T>( T el, List<T> lst, int keyX, int keyY, SortedSet<string> sset)
    {
        // The coordinates form the de-duplication key, so one set shared across calls stops a cell
        // from being added twice.
        string key = keyX + ";" + keyY;
        if (sset.Contains(key))
        {
            return;
        }
        sset.Add(key);
        lst.Add(el);
    }


    /// <summary>
    /// Returns only the ring of cells touching the set from outside, ordered by SortedSet's default
    /// comparison of SpriteWithText.
    /// </summary>
    private SortedSet<SpriteWithText> getNeighbourSet(SortedSet<SpriteWithText> set)
    {
        List<SpriteWithText> lst = new List<SpriteWithText>();
        lst.AddRange(set);
        List<SpriteWithText> neighbourLst = getNeighbourList(lst);
        SortedSet<SpriteWithText> neighbourSet = new SortedSet<SpriteWithText>();
        foreach (SpriteWithText swt in neighbourLst)
        {
            neighbourSet.Add(swt);
        }
        return neighbourSet;
    }


    private List<SpriteWithText> getNeighbourList(List<SpriteWithText> lst)
    {
        List<SpriteWithText> retLst = new List<SpriteWithText>();
        SortedSet<string> alreadyFoundSs = new SortedSet<string>();

        // 1. ensure all included
        for (int i = 0; i < lst.Count; i++) {
            if(lst[i] != null) {
                int x = lst[i].getIntAttr("x");
                int y = lst[i].getIntAttr("y");
                addIfNotExists(lst[i], retLst, x, y, alreadyFoundSs);
            }
        }

        // 2. add essential items
        retLst.Clear();
        for (int i = 0; i < lst.Count; i++)
        {
            if (lst[i] != null)
            {
                int x = lst[i].getIntAttr("x");
                int y = lst[i].getIntAttr("y");
                // The eight surrounding cells are tried, each added once. E.g. one input cell
                // gives 8 neighbours, two side-by-side cells give 10.
                addIfNotExists(sbm.get(x + 1, y), retLst, x + 1, y, alreadyFoundSs);
                addIfNotExists(sbm.get(x + 1, y + 1), retLst, x + 1, y + 1, alreadyFoundSs);
                addIfNotExists(sbm.get(x, y + 1), retLst, x, y + 1, alreadyFoundSs);
                addIfNotExists(sbm.get(x - 1, y + 1), retLst, x - 1, y + 1, alreadyFoundSs);
                addIfNotExists(sbm.get(x - 1, y), retLst, x - 1, y, alreadyFoundSs);
                addIfNotExists(sbm.get(x - 1, y - 1), retLst, x - 1, y - 1, alreadyFoundSs);
                addIfNotExists(sbm.get(x, y - 1), retLst, x, y - 1, alreadyFoundSs);
                addIfNotExists(sbm.get(x + 1, y - 1), retLst, x + 1, y - 1, alreadyFoundSs);
            }
        }

        return retLst;
    }


    private const int MAX_TRIES_GENERATE_TARGET = 50;


    /// <summary>
    /// Grows rings around the seeds and marks a random cell on the last ring as a target without a
    /// value; always returns true.
    /// </summary>
    public bool generateTargetNoTargetValue( int complexityIdx) {
        SortedSet<SpriteWithText> outerSet = new SortedSet<SpriteWithText>();
        foreach (Vector2Int v2i in rules.seedCellCoordLst )
        {
            outerSet.Add(sbm.get(v2i.x, v2i.y));
        }
        // The ring count grows with complexityIdx plus a random offset and is capped at
        // MAX_STEP_COUNT_NO_TARGET.
        int numberOfNeighbourCircles = Math.Min( complexityIdx + 1 + MyUtil.randomIntValue(2), MAX_STEP_COUNT_NO_TARGET);
        SortedSet<SpriteWithText> neighbourSet = getNeighbourSet(outerSet);
        // One ring is added here and numberOfNeighbourCircles-1 in the loop, giving
        // numberOfNeighbourCircles rings in total.
        outerSet.UnionWith(neighbourSet);
        // create connected cluster
        for (int i = 1; i < numberOfNeighbourCircles; i++)
        {
            neighbourSet = getNeighbourSet(outerSet);
            outerSet.UnionWith(neighbourSet);
        }
        // gen list from outer set
        List<SpriteWithText> neighbourLst = new List<SpriteWithText>();
        // neighbourSet holds only the last ring grown, so the target comes from the outermost
        // ring.
        neighbourLst.AddRange(neighbourSet);
        // pick target
        int idx = MyUtil.randomIntValue(neighbourLst.Count);
        SpriteWithText swtTarget = neighbourLst[idx];
        // Int32.MinValue marks a target that has a position but no value.
        rules.targetValue = Int32.MinValue;
        rules.targetCellCoord = new Vector2Int(swtTarget.getIntAttr("x"), swtTarget.getIntAttr("y"));
        // clean usedList
        clearAllUsedSwt();
        // set visually
        swtTarget.setIntAttr("target", 1).setColor( myData.TargetCellColor); // red target mark on board

        return true;
    }


    /// <summary>
    /// Makes up to MAX_TRIES_GENERATE_TARGET tries; each try starts fresh from the seeds, and the
    /// first accepted candidate ends the method with true.
    /// </summary>
    public bool generateTarget()
    {
        // 1. search for target as long as it is in reach (target dist between?)
        // 2. moving off-path still possible (more reachable neighbours?)
        // 3. setting target color on sbm

        for (int j = 0; j < MAX_TRIES_GENERATE_TARGET; j++) // we want to end at least after some time
        {
            bool repeatShallowAndAgain = true;
            int complexity = 1;
            List<SpriteWithText> candidateList = new List<SpriteWithText>();
            List<SpriteWithText> neighbourLst;
            // set actual certain values if available
            setCertainValuesFromCoordList( rules.seedCellCoordLst);
            // important to avoid target on borders
            int maxComplexity = ( Mathf.Max(sbm.getWidth(), sbm.getHeight()) - 4) / 2;

            // now we can fill the candidate-list with start values
            List<SpriteWithText> workingCopySpriteLst = new List<SpriteWithText>();
            foreach ( Vector2Int v2i in rules.seedCellCoordLst)
            {
                workingCopySpriteLst.Add(sbm.get(v2i.x, v2i.y));
            }
            // Each pass adds two rings and advances complexity by two, once in the body and once
            // in the header; maxComplexity, (largest side - 4)/2, keeps the rings off the border.
            // E.g. a 12x12 board gives 4, so complexity takes 1 and 3 and four rings are added.
            for ( ; complexity <= maxComplexity; complexity++) {
                neighbourLst = getNeighbourList(workingCopySpriteLst);
                candidateList.AddRange(neighbourLst);
                workingCopySpriteLst.AddRange(neighbourLst);
                complexity++;

                neighbourLst = getNeighbourList(workingCopySpriteLst);
                candidateList.AddRange(neighbourLst);
                workingCopySpriteLst.AddRange(neighbourLst);

                // Candidates are filtered and counted again after each pair of rings; when none
                // are certain the outer loop adds more rings.
                int cntCertainValues = arrangeCandidateListGetCertainCount(candidateList);
                while (cntCertainValues > 0)
                {
                    // A random certain candidate is checked; its solution is stored on the cell
                    // before matching.
                    int certainItemToCheck = MyUtil.randomIntValue(cntCertainValues);
                    SpriteWithText swtToCheck = getCertainCandidate(candidateList, certainItemToCheck);
                    List<Vector4Int> solutionList = rules.getSolutionAsList(swtToCheck);
                    string solutionAsString = rules.getSolutionAsString(solutionList);
                    swtToCheck.setStrAttr("solution", solutionAsString);
                    MATCH_RESULT matchRes = matchAllCriteria(swtToCheck);
                    if (matchRes == MATCH_RESULT.MATCH)
                    {
                        float curvature = rules.getAverageSolutionCurvature(solutionList);
                        // A match whose solution is longer than the move count allowed by the
                        // current move-count setting abandons this try.
                        if (solutionList.Count > MyData.ValueMoveCountArr[myData.moveCountIdx])
                        {
                            repeatShallowAndAgain = false;
                            break;
                        }
                        // target found set its role
                        Debug.Log("TARGET FOUND: (" + (swtToCheck.getX() - sbm.getCenter().x) + ";" + (swtToCheck.getY() - sbm.getCenter().y) + ")->" + swtToCheck.getValue() + ", SRC:" + swtToCheck.getStrAttr("source") + ", SOL:" + swtToCheck.getStrAttr("solution"));
                        // The value is read before clearAllUsedSwt, which removes certain_value
                        // and solution; the solution is therefore written back onto the target
                        // afterwards.
                        rules.targetValue = swtToCheck.getIntAttr("certain_value");
                        rules.targetCellCoord = new Vector2Int(swtToCheck.getIntAttr("x"), swtToCheck.getIntAttr("y"));
                        // clean usedList
                        clearAllUsedSwt();
                        // show target sprite
                        swtToCheck.removeValue()
                                  .removeIntAttr("conflict")
                                  .removeIntAttr("negativ")
                                  .removeIntAttr("readonly")
                                  .removeIntAttr("certain_value")
                                  .setIntAttr("target", 1)
                                  .setStrAttr("solution", solutionAsString)
                                  .setFloatAttr("avg_curvature", curvature)
                                  .setColor( myData.TargetCellColor); // red target mark on board
                        // The rules then set the neighbourhood around the target to readonly,
                        // initialise their measures and restore the seed.
                        rules.setReadonlyForNeighbourhood(swtToCheck.getIntAttr("x"), swtToCheck.getIntAttr("y"));

                        rules.initMeasures();
                        rules.restoreExistingSeed();

                        // for later analytics about games history
                        myData.addToTaskHistory(new Vector3Int(rules.targetCellCoord.x - sbm.getCenter().x,
                                                               rules.targetCellCoord.y - sbm.getCenter().y,
                                                               rules.targetValue));
                        return true;
                    } else if( matchRes == MATCH_RESULT.NO_MORE_STEPS_POSSIBLE)
                    {
                        // Too many steps for this candidate ends the current try.
                        repeatShallowAndAgain = false; // redo outer loop
                        break;
                    }
                    // On NO_MATCH the candidate is played as a move, which can make further cells
                    // certain; a refusal near the border ends the try.
                    if( !doMoveRecalcList( candidateList, swtToCheck))
                    {
                        Debug.Log( "no solution possible");
                        repeatShallowAndAgain = false;
                        break;

                    }
                    // The count is taken again because the move removed the candidate and may have
                    // added or invalidated others.
                    cntCertainValues = arrangeCandidateListGetCertainCount(candidateList);
               }
                // Leaves the ring loop so the try is cleaned up and the next one starts.
                if (!repeatShallowAndAgain)
                {
                    break;
                }
            }

            // clean usedList
            clearAllUsedSwt();
        }

        // No try produced a target.
        return false;
    }


    private void clearAllUsedSwt()
    {
        // Removes only the attributes set during the search and the shown value; x, y and target
        // stay, and the list itself is not emptied.
        foreach (SpriteWithText swt in usedSwtLst)
        {
            swt.removeIntAttr("readonly").removeIntAttr("certain_value").removeIntAttr("conflict").removeIntAttr("negativ").removeIntAttr("order").removeStrAttr("source").removeStrAttr("solution").removeValue();
        }
    }
}
