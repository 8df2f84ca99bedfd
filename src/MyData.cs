/*
 * Holds the game's settings, colors, user fields and task history in one lazily created shared
 * instance and persists them through Unity PlayerPrefs. The constructor runs loadMyData and then
 * saveMyData, so the first getMyData call reads the stored indices, user strings and history and
 * immediately writes the full set back, including the nine colors named in colorNameArr. Settings
 * are kept as indices into parallel static arrays. A Text array supplies the dropdown labels and,
 * where present, a Value array of the same length supplies the number, with int.MaxValue standing
 * for unlimited. The static label arrays are filled from MyTexts when the type initializes and are
 * rewritten in place by InitDropdownTexte.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyData
{
    //hier kann man einen Wert festlegen, wie die from-Werte der curvature beim Initialisieren gesetzt werden,
    //falls es dafür noch keine PlayerPrefs gibt
    public const bool DO_INIT_COLOR_FROM_PREFS = false;
    //bei false gibt es in InitColor und anderen Funktionen keine Exceptions, bei Hinzufügen neuer Spielparameter Daten wohl auch nötig
    public const bool DO_INIT_ERROR_CNT = false;

    public enum SESSION_STATUS
    {
        NULL, START, GAME
    };
    public SESSION_STATUS SessionStatus = SESSION_STATUS.START; //fängt beim ersten Start erstmal mit START an
    public GameObject CurrentMenu; // used for Android BACK_BUTTON

    /// <summary>
    /// Index into TextErrorCountArr and ValueErrorCountArr; the default 2 selects 5 errors.
    /// loadMyData replaces it only when a stored value exists.
    /// </summary>
    public int errorCountIdx = 2;
    /// <summary>
    /// Index into the undo arrays; the default 6 selects the int.MaxValue entry, paired with the
    /// unlimited text.
    /// </summary>
    public int undoCountIdx = 6;
    /// <summary>
    /// Index into the move arrays; the default 3 selects the int.MaxValue entry, paired with the
    /// unlimited text.
    /// </summary>
    public int moveCountIdx = 3;
    //can be changed if this value exceeds paper frame height
    public int blockedLastTasksCnt = 5;

    // the following two variables are needed for the animation of the curvature
    public const float FRAMES_PER_SECOND_FILLED_FACTOR = 25f; // lower values makes the animation slower
    public const float MAX_CURVATURE = 4f;
    public const float MIN_CURVATURE = 0f;
    /// <summary>
    /// The animated curvature range starts as the full 0 to 4 span given by the two constants
    /// above.
    /// </summary>
    public float curvatureFrom = MIN_CURVATURE;
    public float curvatureTo = MAX_CURVATURE;

    public string USR_usr_name;
    public string USR_usr_password;
    public string ANONYMOUS_usr_name;
    public string USR_usr_lang;
    public long currentScore;
    public int lastGameScore;

    //diese Farben sind gleichzeitig in colorNameArr hinterlegt
    //game colors MyData.BackgroundColor
    public Color BackgroundColor = new Color(0.9412f, 0.9098f, 0.7569f);
    public Color FreeCellColor = new Color(0.94117647058823529411764705882353f, 0.86666666666666666666666666666667f, 0.54117647058823529411764705882353f);
    public Color TargetCellColor = new Color(0.4f, 0.8f, 0.2f);
    public Color SeedCellColor = new Color(0.4999f, 0.4999f, 0.4999f);
    public Color OccupiedCellColor = new Color(0.7598f, 0.9804f, 0.4608f); // intersections only
    public Color ConflictCellColor = new Color(0.9804f, 0.7598f, 0.4608f); // intersections only
    public Color HighPanelColor = new Color(0f, 0f, 0f, 0f); //fully transparent
    public Color ChooseCellColor = new Color(1f, 0.8118f, 0.39f, 1);
    public Color DraggingCellColor = new Color(1f, 0.8118f, 0.39f, 0.5f);

    /// <summary>
    /// These names serve as PlayerPrefs key prefixes (name + "_r" and so on) and as the match
    /// strings in setColorByName and getColorByName. A name added here must also be added to both
    /// methods. Otherwise saving writes Color.black for it and loading ignores it.
    /// </summary>
    public string[] colorNameArr =new string[]{"BackgroundColor","HighPanelColor", "FreeCellColor",
        "TargetCellColor", "ConflictCellColor","OccupiedCellColor","SeedCellColor",
    "ChooseCellColor","DraggingCellColor"};

    /// <summary>
    /// Enum order matches TextTypeOfGameArr, so typeOfGameIdx lines up with these values.
    /// </summary>
    public enum TYPE_OF_GAME { RANDOMSEED, NOTARGETVALUE, FREE_TRAINING };
    /// <summary>
    /// Limit applied by deleteVeryOldHistoryEntries when the history is loaded.
    /// </summary>
    public int maxHistoryLength = 100;

    /// <summary>
    /// Filled when the class is first initialized, so MyTexts.inst() must already work at that
    /// point; InitDropdownTexte later overwrites the entries in place.
    /// </summary>
    public static string[] TextTypeOfGameArr = { MyTexts.inst().TextRandomSeed, MyTexts.inst().TextTargetCellWithoutValue
            , MyTexts.inst().TextFreeTraining };
    /// <summary>
    /// Enum order matches TextLanguageArr, so EN is 0 for "en".
    /// </summary>
    public enum LANGUAGE {EN, DE, RU };
    /// <summary>
    /// loadMyData looks up the stored language code here to derive languageIdx.
    /// </summary>
    public static string[] TextLanguageArr = { "en", "de" , "ru"};


    /// <summary>
    /// Nine labels, for complexity levels 0 to 8, in the order of their level numbers.
    /// </summary>
    public static string[] TextGameComplexityArr = {  MyTexts.inst().TextComplexityLevel0, MyTexts.inst().TextComplexityLevel1, MyTexts.inst().TextComplexityLevel2,
        MyTexts.inst().TextComplexityLevel3, MyTexts.inst().TextComplexityLevel4, MyTexts.inst().TextComplexityLevel5,
        MyTexts.inst().TextComplexityLevel6, MyTexts.inst().TextComplexityLevel7, MyTexts.inst().TextComplexityLevel8 };

    //Übersetzung durch RND
    public static int[] UsedNumbersLeftBorder = { int.MinValue, 0, 1 };// muss die untere Grenze angeben, das Spiel läuft für Zahlen (1,MAX-1) worin MAX=22464 der untere Wert
    /// <summary>
    /// This array, the three below it and TextUsedNumbersArr each have three entries in the same
    /// order, one per number-range option.
    /// </summary>
    public static string[] GameCodeByUsedNumbers = { "RDS", "RP0", "RSP" };
    public static int[] MinSeedValue = { -1, 0, 1 };
    public static int[] MaxSeedValue = { 3, 3, 3 };
    public static string[] TextUsedNumbersArr =  { MyTexts.inst().TextAnyIntegerNumbers, MyTexts.inst().TextPositiveNumbersAnd0Only, MyTexts.inst().TextPositiveNumbersOnly };


    public static string[] TextErrorCountArr = { MyTexts.inst().TextNoOne_f, "3", "5", "10", "20", MyTexts.inst().TextUnlimited };
    /// <summary>
    /// Parallel to TextErrorCountArr, so the same index gives the label and its count. For example,
    /// index 3 is "10" and 10, and the last index pairs the unlimited text with int.MaxValue.
    /// </summary>
    public static int[] ValueErrorCountArr =   {            0,         3,    5,    10,   20,         int.MaxValue          };

    public static string[] TextUndoCountArr = { MyTexts.inst().TextNoOne_f, "5", "10", "20", "50", "100", MyTexts.inst().TextUnlimited };
    /// <summary>
    /// Parallel to TextUndoCountArr; index 5 is "100" and 100, and index 6 is unlimited with
    /// int.MaxValue.
    /// </summary>
    public static int[] ValueUndoCountArr =   {            0,         5,    10,   20,   50,    100,         int.MaxValue          };

    public static string[] TextMoveCountArr = { "5", "10", "20", MyTexts.inst().TextUnlimited };
    /// <summary>
    /// Parallel to TextMoveCountArr; index 0 is "5" and 5, and index 3 is unlimited with
    /// int.MaxValue.
    /// </summary>
    public static int[] ValueMoveCountArr =   {   5,   10,   20,         int.MaxValue          };

    /// <summary>
    /// These stay 0 until loadMyData finds a stored value of 0 or more; all four are written by
    /// saveMyData.
    /// </summary>
    public int typeOfGameIdx;
    public int languageIdx;
    public int gameComplexityIdx;
    public int usedNumbersIdx;

    /// <summary>
    /// Builds a new dictionary on each call from the MyConfig app name, version and key, so a
    /// caller can change the result without affecting other calls.
    /// </summary>
    public Dictionary<string, object> getAPP()
    {
        Dictionary<string, object> APP = new Dictionary<string, object>();
        APP.Add("app_name", MyConfig.getMyConfig().APP_app_name);
        APP.Add("app_version", MyConfig.getMyConfig().APP_app_version);
        APP.Add("app_key", MyConfig.getMyConfig().APP_app_key);
        return APP;
    }
    /// <summary>
    /// Assigns the field whose name matches exactly, case included. Unknown names are ignored
    /// without error. A null name throws, because Equals is called on it.
    /// </summary>
    public void setColorByName(string name, Color col)
    {
        if (name.Equals("BackgroundColor"))
        {
            BackgroundColor = col;
        }   
        else
        if (name.Equals("HighPanelColor")) 
        {
            HighPanelColor = col;
        }
        else 
        if (name.Equals("FreeCellColor")) 
        {
            FreeCellColor = col;
        }
        else
        if (name.Equals("TargetCellColor")) 
        {
            TargetCellColor = col;
        }
        else 
        if (name.Equals("ConflictCellColor")) 
        {
            ConflictCellColor = col;
        }
        else
        if (name.Equals("OccupiedCellColor")) 
        {
            OccupiedCellColor = col;
        }
        else 
        if (name.Equals("SeedCellColor")) 
        {
            SeedCellColor = col;
        }
        else 
        if (name.Equals("ChooseCellColor")) 
        {
            ChooseCellColor = col;
        }
        else 
        if (name.Equals("DraggingCellColor")) 
        {
            DraggingCellColor = col;
        }
    }
    /// <summary>
    /// Counterpart of setColorByName; returns Color.black for any name it does not know.
    /// </summary>
    public Color getColorByName(string name)
    {
        if (name.Equals("BackgroundColor"))
        {
            return BackgroundColor;
        }
        else
        if (name.Equals("HighPanelColor"))
        {
            return HighPanelColor;
        }
        else
        if (name.Equals("FreeCellColor"))
        {
            return FreeCellColor;
        }
        else
        if (name.Equals("TargetCellColor"))
        {
           return TargetCellColor;
        }
        else
        if (name.Equals("ConflictCellColor"))
        {
           return ConflictCellColor;
        }
        else
        if (name.Equals("OccupiedCellColor"))
        {
           return OccupiedCellColor;
        }
        else
        if (name.Equals("SeedCellColor"))
        {
           return SeedCellColor;
        }
        else
        if (name.Equals("ChooseCellColor"))
        {
           return ChooseCellColor;
        }
        else
        if (name.Equals("DraggingCellColor"))
        {
           return DraggingCellColor;
        }
        return Color.black;
    }
    /// <summary>
    /// Restores one color written by saveMyData. The red channel, read with default -1, acts as the
    /// presence check. Only when it is 0 or more are the other channels read and the field
    /// replaced; otherwise the field keeps its initializer value.
    /// </summary>
    public void initColor(string name)
    {
        float r = PlayerPrefs.GetFloat(name + "_r", -1);
        if (r >= 0)
        {
            float g = PlayerPrefs.GetFloat(name + "_g", -1);
            float b = PlayerPrefs.GetFloat(name + "_b", -1);
            float a = PlayerPrefs.GetFloat(name + "_a", -1);
            // If only the red key exists, any missing g, b or a channel comes back as -1 and is
            // used as is.
            setColorByName(name, new Color(r,g,b,a));
        }
    }


    /// <summary>
    /// These menu colors are not in colorNameArr, so saveMyData does not persist them.
    /// </summary>
    public Color MenuButtonColor = new Color(147f / 255, 109f / 255, 175f / 255);
    public Color MenuDropdownColor = new Color(147f / 255, 109f / 255, 175f / 255);
    public Color MenuDropdownElementColor = new Color(162f / 255f, 120f / 255, 193f / 255);
    public Color MenuDropdownItemColor = new Color(147f / 255, 130 / 255f, 212f / 255f);
    public Color MenuDropdownItemSelectedColor = new Color(162f / 255f, 143f / 255f, 233f / 255f);
    public Color MenuTextColor = Color.white;

    /// <summary>
    /// Private, so instances come only from getMyData. Loading runs before saving, so stored values
    /// are read first. The whole current state, with defaults for anything not stored, is then
    /// written back.
    /// </summary>
    private MyData()
    {
        TextLanguageArr = new string[3];
        TextLanguageArr[0] = "en";
        TextLanguageArr[1] = "de";
        TextLanguageArr[2] = "ru";
        loadMyData();
        saveMyData();
    }

   
    public void loadMyData()
    {
        // Each integer setting is read with default -1, which no valid index uses. Only a stored
        // value of 0 or more replaces the field, so unset keys leave the initializer values.
        int nr = 0;
        nr = PlayerPrefs.GetInt("errorCountIdx", -1);
        if (nr >= 0)
            errorCountIdx = nr;
        nr = PlayerPrefs.GetInt("undoCountIdx", -1);
        if (nr >= 0)
            undoCountIdx = nr;
        nr = PlayerPrefs.GetInt("moveCountIdx", -1);
        if (nr >= 0)
            moveCountIdx = nr;
        nr = PlayerPrefs.GetInt("gameComplexityIdx", -1);
        if (nr >= 0)
        {
            gameComplexityIdx = nr;
        }
        nr = PlayerPrefs.GetInt("usedNumbersIdx", -1);
        if (nr >= 0)
        {
            usedNumbersIdx = nr;
        }

        // The history comes back as one string, is converted by MyUtil, and is then trimmed to
        // maxHistoryLength.
        this.taskHistory = MyUtil.stringToVector3IntList(PlayerPrefs.GetString("taskHistory"));
        this.deleteVeryOldHistoryEntries();

        nr = PlayerPrefs.GetInt("typeOfGameIdx", -1);
        if (nr >= 0)
            typeOfGameIdx = nr;

        USR_usr_name = PlayerPrefs.GetString("USR_usr_name");
        USR_usr_password = PlayerPrefs.GetString("USR_usr_password");
        USR_usr_lang = PlayerPrefs.GetString("USR_usr_lang");
        Debug.Log("USR_usr_lang: " + USR_usr_lang);
        Debug.Log("MyData.TextLanguageArr[0]: " + TextLanguageArr[0]);
        // A null or empty code gives index 0, which is "en". A code not found in TextLanguageArr
        // gives -1 from Array.IndexOf. For example, "de" yields 1.
        languageIdx = USR_usr_lang != null && !"".Equals(USR_usr_lang) ? Array.IndexOf(TextLanguageArr, USR_usr_lang) : 0;

        ANONYMOUS_usr_name = PlayerPrefs.GetString("ANONYMOUS_usr_name");

    }

    /// <summary>
    /// Removes entries from the front, where the oldest are, until at most maxHistoryLength remain.
    /// With 103 stored entries and the limit of 100, the first three are removed.
    /// </summary>
    private void deleteVeryOldHistoryEntries()
    {
        //max. 100 Einträge erhalten
        while (this.taskHistory.Count > this.maxHistoryLength)
        {
            this.taskHistory.RemoveAt(0);
        }
    }

    /// <summary>
    /// Writes every persisted field under the same keys that loadMyData and initColor read, then
    /// flushes with PlayerPrefs.Save. Each color is stored as four float channels. Null user
    /// strings are stored as empty strings, which loadMyData treats as unset for the language.
    /// </summary>
    public void saveMyData()
    {
        foreach (var color in colorNameArr)
        {
            Color col = getColorByName(color);
            PlayerPrefs.SetFloat(color+"_r",col.r);
            PlayerPrefs.SetFloat(color+"_g",col.g);
            PlayerPrefs.SetFloat(color+"_b",col.b);
            PlayerPrefs.SetFloat(color+"_a",col.a);
        }
        PlayerPrefs.SetInt("errorCountIdx", errorCountIdx);
        PlayerPrefs.SetInt("undoCountIdx", undoCountIdx);
        PlayerPrefs.SetInt("moveCountIdx", moveCountIdx);
        PlayerPrefs.SetInt("gameComplexityIdx", gameComplexityIdx);
        PlayerPrefs.SetInt("usedNumbersIdx", usedNumbersIdx);
        PlayerPrefs.SetString("taskHistory", MyUtil.vector3IntListToString(taskHistory));
        PlayerPrefs.SetInt("typeOfGameIdx", typeOfGameIdx);
        PlayerPrefs.SetString("USR_usr_name", USR_usr_name == null ? "" : USR_usr_name);
        PlayerPrefs.SetString("USR_usr_password", USR_usr_password == null ? "" : USR_usr_password);
        PlayerPrefs.SetString("USR_usr_lang", USR_usr_lang == null ? "" : USR_usr_lang);
        PlayerPrefs.SetString("ANONYMOUS_usr_name", ANONYMOUS_usr_name == null ? "" : ANONYMOUS_usr_name);

        PlayerPrefs.Save();
    }

    //the (optional) data structure for storing the past tasks/aufgaben/statistics
    private List<Vector3Int> taskHistory;

    /// <summary>
    /// Returns the live list rather than a copy, so changes made through it are written at the next
    /// saveMyData.
    /// </summary>
    public List<Vector3Int> getTaskHistory()
    {
        return this.taskHistory;
    }
    /// <summary>
    /// Appends the task and saves all prefs at once. It does not trim, so the list can grow past
    /// maxHistoryLength until the next loadMyData.
    /// </summary>
    public void addToTaskHistory(Vector3Int task)
    {
        this.taskHistory.Add(task);
        this.saveMyData();
    }

    //--------------------------------
    // Init Dropdown Texte: auf SwitchLanguage gelegt
    public static void InitDropdownTexte()
    {
        // Each array is refilled in place from MyTexts in its declared order, so any code holding
        // a reference to one of these arrays sees the new language texts. The numeric labels are
        // rewritten unchanged.
        int idx = 0;
        TextTypeOfGameArr[idx++] = MyTexts.inst().TextRandomSeed;
        TextTypeOfGameArr[idx++] = MyTexts.inst().TextTargetCellWithoutValue;
        TextTypeOfGameArr[idx++] = MyTexts.inst().TextFreeTraining;
        idx = 0;
        TextGameComplexityArr[idx++] = MyTexts.inst().TextComplexityLevel0;
        TextGameComplexityArr[idx++] = MyTexts.inst().TextComplexityLevel1;
        TextGameComplexityArr[idx++] = MyTexts.inst().TextComplexityLevel2;
        TextGameComplexityArr[idx++] = MyTexts.inst().TextComplexityLevel3;
        TextGameComplexityArr[idx++] = MyTexts.inst().TextComplexityLevel4;
        TextGameComplexityArr[idx++] = MyTexts.inst().TextComplexityLevel5;
        TextGameComplexityArr[idx++] = MyTexts.inst().TextComplexityLevel6;
        TextGameComplexityArr[idx++] = MyTexts.inst().TextComplexityLevel7;
        TextGameComplexityArr[idx++] = MyTexts.inst().TextComplexityLevel8;
        idx = 0;
        TextUsedNumbersArr[idx++] = MyTexts.inst().TextAnyIntegerNumbers;
        TextUsedNumbersArr[idx++] = MyTexts.inst().TextPositiveNumbersAnd0Only;
        TextUsedNumbersArr[idx++] = MyTexts.inst().TextPositiveNumbersOnly;
        idx = 0;
        TextErrorCountArr[idx++] = MyTexts.inst().TextNoOne_f;
        TextErrorCountArr[idx++] = "3";
        TextErrorCountArr[idx++] = "5";
        TextErrorCountArr[idx++] = "10";
        TextErrorCountArr[idx++] = "20";
        TextErrorCountArr[idx++] = MyTexts.inst().TextUnlimited;
        idx = 0;
        TextMoveCountArr[idx++] = "5";
        TextMoveCountArr[idx++] = "10";
        TextMoveCountArr[idx++] = "20";
        TextMoveCountArr[idx++] = MyTexts.inst().TextUnlimited;
        idx = 0;
        TextUndoCountArr[idx++] = MyTexts.inst().TextNoOne_f;
        TextUndoCountArr[idx++] = "5";
        TextUndoCountArr[idx++] = "10";
        TextUndoCountArr[idx++] = "20";
        TextUndoCountArr[idx++] = "50";
        TextUndoCountArr[idx++] = "100";
        TextUndoCountArr[idx++] = MyTexts.inst().TextUnlimited;

        idx = 0;
        TextLanguageArr[idx++] = "en";
        TextLanguageArr[idx++] = "de";
        TextLanguageArr[idx++] = "ru";

    }

    //-- Singleton Stuff-----------------------------------------
    static MyData singleton = null;

    /// <summary>
    /// Creates the instance on the first call, which loads and saves all prefs, and returns that
    /// same instance on every later call.
    /// </summary>
    public static MyData getMyData()
    {
        if (singleton == null)
            singleton = new MyData();
        return singleton;
    }
}
