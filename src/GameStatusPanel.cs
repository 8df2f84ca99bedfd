/*
 * Drives the game's status panel: user name, heart icons for the lives left, target number, score
 * and a status line. refresh pulls all of these from the game controller component and the shared
 * MyData object. The getters look up and cache components on first use. proceedError starts a
 * coroutine that hides the lost heart, shows the skull and blinks that heart. While that coroutine
 * runs, coroutineRefreshingLives stops refresh from redrawing the hearts; after 1.6 seconds the
 * coroutine clears the flag and calls refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Assets.Scripts.UserManagement;

public class GameStatusPanel : MonoBehaviour
{
    public GameObject UserTextGO;
    public Vector2 leftDownEdge;
    public Vector2 rightUpEdge;
    public float zCoord;
    public Color panelColor;

    public GameObject[] serdzeGOArr;

    public GameObject targetNumberTextGO;
    public GameObject scoreTextGO;
    public GameObject skullGO;
    public GameObject gameObjectUtilGO;
    private GameObjectUtil gou = null;

    public GameObject gameControllerGO;
    private ArithmeticConstructorGameController ctr = null;

    public GameObject statusTextGO;
    private Text statusText = null;
    
    private Color newTargetValueColor;

    private MyData myData = null;
    /// <summary>
    /// True while proceedErrorCOR owns the heart icons; refresh checks it so it does not overwrite
    /// the animation.
    /// </summary>
    private bool coroutineRefreshingLives = false;

    public Color colorYouLost = new Color(1.0f, 0.3f, 0.3f);
    public Color colorYouWon = new Color(0.3f, 1.0f, 0.3f);
    public Color colorPlaying = new Color(0.3f, 0.6f, 0.9f);

    /// <summary>
    /// Each lazy getter looks up its component on the first call and reuses it. If the lookup finds
    /// nothing, the field stays null and the next call tries again.
    /// </summary>
    public GameObjectUtil getUtil()
    {
        if (gou == null)
        {
            gou = gameObjectUtilGO.GetComponent<GameObjectUtil>();
        }
        return gou;
    }

    public ArithmeticConstructorGameController getCtr()
    {
        if (ctr == null)
        {
            ctr = gameControllerGO.GetComponent<ArithmeticConstructorGameController>();
        }

        return ctr;
    }

    public Text getStatusText()
    {
        if (statusText == null)
        {
            statusText = statusTextGO.GetComponent<Text>();
        }
        return statusText;
    }

    public MyData getMyData()
    {
        if (myData == null)
        {
            myData = MyData.getMyData();
        }
        return myData;
    }


    // Start is called before the first frame update
    void Start()
    {
    }

    private SpriteWithText createSwtFromPrefab(GameObject prefab, Vector2 leftDown, Vector2 rightUp, float z, Color c)
    {
       return null;
    }

    public void refresh()
    {
        ArithmeticConstructorGameController ctr = getCtr();
        
        string userName = ctr.UserManagerGO.GetComponent<UserManager>().getcurrentUser();

        // When the user manager reports no current user, the name stored in MyData is shown
        // instead.
        if(userName == null)
            userName = getMyData().USR_usr_name;

        // Any name beginning with "ANONYMOUS" is shown as the plain word "anonymous".
        if (userName.StartsWith("ANONYMOUS"))
            userName = "anonymous";

        UserTextGO.GetComponent<TextMeshProUGUI>().text = userName;
        ArithmeticConstructorRules rul = null;

        AbstractGame gam = ctr.currentGame;
        if (gam != null)
            rul = ((GameGeneral)gam).rul;

        if (rul != null)
        {
            // The target still updates during the error animation; only the hearts wait.
            if (!coroutineRefreshingLives)
                refreshLives(rul);
            
            refreshTarget(rul);
        }

        refreshScore(ctr);
        setStatusText(ctr.getStatus());
    }

    private void refreshLives(ArithmeticConstructorRules rul)
    {
        // Example: with 5 hearts and 2 errors, n is 3, so hearts 0 to 2 are shown and 3 to 4
        // hidden. A null rul counts as zero errors and shows every heart.
        int errorCount = rul == null ? 0 : rul.getErrorCount();
        // If errorCount exceeds the array length, n goes negative, the first loop does nothing and
        // the second starts at 0, so every heart is hidden.
        int n = serdzeGOArr.Length - errorCount;
        for (int i = 0; i < n; i++)
        {
            serdzeGOArr[i].SetActive(true);
        }

        for (int i = Mathf.Max(n, 0); i < serdzeGOArr.Length; i++)
        {
            serdzeGOArr[i].SetActive(false);
        }
    }

    public void refreshTarget(ArithmeticConstructorRules rul)
    {
            int typeOfGameIdx = MyData.getMyData().typeOfGameIdx;
            // The target is shown only for the random-seed game type; every other type leaves the field empty.
            if (typeOfGameIdx == (int)MyData.TYPE_OF_GAME.RANDOMSEED)
            {
                targetNumberTextGO.GetComponent<Text>().text = "" + rul.targetValue;
            }
            else
            {
                targetNumberTextGO.GetComponent<Text>().text = "";
            }
    }

    public void refreshScore(ArithmeticConstructorGameController ctr)
    {
            long score = getMyData().currentScore;
            // Scores below 1000 are padded to three digits, so 7 becomes "007" and 42 becomes
            // "042"; 1000 and above are printed as is.
            scoreTextGO.GetComponent<Text>().text = score < 1000 ? string.Format("{0:000}", score) : "" + score;
    }

    private void setStatusText(GAME_STATUS status)
    {
        // GAME, PAUSE and any status not listed leave the status text as it was.
        switch (status)
        {
            case GAME_STATUS.START: getStatusText().text = MyTexts.inst().TextStart; break;
            case GAME_STATUS.YOU_LOST: getStatusText().text = MyTexts.inst().TextYouLost; break;
            case GAME_STATUS.YOU_WON: getStatusText().text = MyTexts.inst().TextYouWon; break;

            case GAME_STATUS.MOVE_OK: getStatusText().text = MyTexts.inst().TextMoveOk; break;
            case GAME_STATUS.UNDO_OK: getStatusText().text = MyTexts.inst().TextUndoOk; break;
            case GAME_STATUS.MOVE_ERROR: getStatusText().text = MyTexts.inst().TextMoveError; break;
            case GAME_STATUS.MOVE_NOT_ALLOWED: getStatusText().text = MyTexts.inst().TextMoveNotAllowed; break;
            case GAME_STATUS.UNDO_NOT_ALLOWED: getStatusText().text = MyTexts.inst().TextUndoNotAllowed; break;
            case GAME_STATUS.GAME: break;
            case GAME_STATUS.PAUSE: break;
        }
    }


    // upper blank must turn red and then skull must be shown and lower is extinguished
    public void proceedError(ArithmeticConstructorRules rul)
    {
        StartCoroutine(proceedErrorCOR(rul));
    }

    public IEnumerator proceedErrorCOR(ArithmeticConstructorRules rul)
    {
        // The flag is set before anything is drawn, so a refresh during the animation cannot
        // restore the hearts this coroutine hides.
        coroutineRefreshingLives = true;
        refreshLives(rul);
        skullGO.SetActive(true);
        GameObjectUtil util = getUtil();
        util.setInsetsInScreenParts(skullGO, 0.47f, 0.53f, 0.46f, 0.54f);
        util.moveObjectAway(skullGO, new Vector2Int(-1, 1), 4, true);

        // When the array has one heart per allowed error, n is the first heart refreshLives just
        // hid; for example, 3 allowed errors and 1 made gives index 2. Out-of-range values skip
        // the blink.
        int n = rul.getMaxErrorCount() - rul.getErrorCount();

        if (0 <= n && n < serdzeGOArr.Length)
            StartCoroutine(util.blinkObject(serdzeGOArr[n], 1.6f, 0.25f, 0.2f, false));

        // The wait matches the 1.6 second blink, so the final refresh runs after the blink ends.
        yield return new WaitForSeconds(1.6f);

        coroutineRefreshingLives = false;
        refresh();
    }

}
