/*
 * Runs a settings screen. On start it loads the shared data object, sets the blocked-tasks and
 * game-type dropdowns to match stored values, and fills the two curvature input fields. UI event
 * handlers then write the user's choices back into that same object and persist them, through its
 * save method or, for curvature, straight to PlayerPrefs. Play saves everything and loads the game
 * scene. initScene has to run before any handler, because the handlers use myData and the label
 * references it assigns.
 */
using System.Globalization;

using UnityEngine;

using UnityEngine.UI;

using UnityEngine.SceneManagement;

using TMPro;

public class SettingsController : MonoBehaviour
{
    private MyData myData;

    public GameObject maxErrCountGO;
    public GameObject maxErrCountLabelGO;
    private string maxErrCountFirstOption;
    private string maxErrCountLastOption;
    private TextMeshProUGUI maxErrCountChosenTMPro;

    public GameObject maxUndoCountGO;
    public GameObject maxUndoCountLabelGO;
    private string maxUndoCountFirstOption;
    private string maxUndoCountLastOption;
    private TextMeshProUGUI maxUndoCountChosenTMPro;

    public GameObject maxMoveCountGO;
    public GameObject maxMoveCountLabelGO;
    private string maxMoveCountLastOption;
    private TextMeshProUGUI maxMoveCountChosenTMPro;

    public GameObject complexityLevelGO;
    public GameObject complexityLevelLabelGO;
    private TextMeshProUGUI complexityLevelChosenTMPro;
    
    public GameObject blockedLastTaskCntGO;
    private string blockedLastTaskCntFirstOption;
    public GameObject blockedLastTaskCntLabelGO;
    private TextMeshProUGUI blockedLastTaskCntChosenTMPro;

    public GameObject typeOfGameGO;
    public GameObject typeOfGameLabelGO;
    private TextMeshProUGUI typeOfGameChosenTMPro;
    
    // Start is called before the first frame update
    void Start()
    {
        initScene();
    }

    /// <summary>
    /// Selects the option matching currNumValue, where the first option stands for 0 and the last
    /// for int.MaxValue, and compares only the middle options by text. An unmatched value falls
    /// back to option 0 and reports 0. Example: with options ["A","5","10","B"], a value of 10
    /// selects index 2, and a value of 7 selects index 0 and returns 0.
    /// </summary>
    void ArrangeNumDropdownWithFirstAndLastSpecial(TMP_Dropdown dropDown, TextMeshProUGUI txt, int currNumValue, out int newNumValue)
    {
        bool found = false;
        if (currNumValue == 0)
        {
            dropDown.value = 0;
            found = true;
        }
        else if (currNumValue == int.MaxValue)
        {
            dropDown.value = dropDown.options.Count - 1;
            found = true;
        }
        else
        {
            for (int i = 1; i < dropDown.options.Count - 1; i++)
            {
                if (dropDown.options[i].text.Equals("" + currNumValue))
                {
                    dropDown.value = i;
                    found = true;
                    break;
                }
            }
        }
        if (!found)
        {
            dropDown.value = 0;
            newNumValue = 0;
        }
        else
        {
            newNumValue = currNumValue;
        }
        // The label always shows the option finally selected, including the fallback.
        txt.text = dropDown.options[dropDown.value].text;
    }

    /// <summary>
    /// Only the last option is special, standing for int.MaxValue. On a miss the first option is
    /// selected and its text is parsed as the new value, so that text must be an integer or
    /// int.Parse throws.
    /// </summary>
    void ArrangeNumDropdownWithLastSpecial(TMP_Dropdown dropDown, TextMeshProUGUI txt, int currNumValue, out int newNumValue)
    {
        bool found = false;
        if (currNumValue == int.MaxValue)
        {
            dropDown.value = dropDown.options.Count - 1;
            found = true;
        }
        else
        {
            for (int i = 0; i < dropDown.options.Count - 1; i++)
            {
                if (dropDown.options[i].text.Equals("" + currNumValue))
                {
                    dropDown.value = i;
                    found = true;
                    break;
                }
            }
        }
        if (!found)
        {
            dropDown.value = 0;
            newNumValue = int.Parse(dropDown.options[0].text);
        }
        else
        {
            newNumValue = currNumValue;
        }
        txt.text = dropDown.options[dropDown.value].text;
    }

    /// <summary>
    /// Only the first option is special, standing for 0, so the search starts at index 1 and runs
    /// to the end. A miss yields index 0 and a value of 0.
    /// </summary>
    void ArrangeNumDropdownWithFirstSpecial(TMP_Dropdown dropDown, TextMeshProUGUI txt, int currNumValue, out int newNumValue)
    {
        bool found = false;
        if (currNumValue == 0)
        {
            dropDown.value = 0;
            found = true;
        }
        else
        {
            for (int i = 1; i < dropDown.options.Count; i++)
            {
                if (dropDown.options[i].text.Equals("" + currNumValue))
                {
                    dropDown.value = i;
                    found = true;
                    break;
                }
            }
        }
        if (!found)
        {
            dropDown.value = 0;
            newNumValue = 0;
        }
        else
        {
            newNumValue = currNumValue;
        }
        txt.text = dropDown.options[dropDown.value].text;
    }

    /// <summary>
    /// Plain text match over every option. On a miss, option 0 is selected and its text is parsed
    /// as the value, so it must be an integer.
    /// </summary>
    void ArrangeNumDropdown(TMP_Dropdown dropDown, TextMeshProUGUI txt, int currNumValue, out int newNumValue)
    {
        bool found = false;
        for (int i = 0; i < dropDown.options.Count; i++)
        {
            // Matching is by exact text, so a value like 5 would not match an option written "05".
            if (dropDown.options[i].text.Equals("" + currNumValue))
            {
                dropDown.value = i;
                found = true;
                break;
            }
        }
        if (!found)
        {
            dropDown.value = 0;
            newNumValue = int.Parse(dropDown.options[0].text);
        }
        else
        {
            newNumValue = currNumValue;
        }
        txt.text = dropDown.options[dropDown.value].text;
    }

    private void initScene()
    {
        myData = MyData.getMyData();
        TMP_Dropdown dd = blockedLastTaskCntGO.GetComponent<TMP_Dropdown>();
        // The first option's text is cached so blockedLastTaskCntChosen can map that label back to
        // 0.
        blockedLastTaskCntFirstOption = dd.options[0].text;
        blockedLastTaskCntChosenTMPro = blockedLastTaskCntLabelGO.GetComponent<TextMeshProUGUI>();
        // The out argument is the same field, so an unmatched stored count is reset to 0 in
        // memory. It is not saved here.
        ArrangeNumDropdownWithFirstSpecial(dd, blockedLastTaskCntChosenTMPro,
            myData.blockedLastTasksCnt, out myData.blockedLastTasksCnt);

        GameObject.Find("TextTypeOfGame").GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextChooseTypeOfGame;
        dd = typeOfGameGO.GetComponent<TMP_Dropdown>();
        // Options are rebuilt from TextTypeOfGameArr, so the dropdown index equals the array index
        // held in typeOfGameIdx.
        dd.options.Clear();
        foreach (string typeOfGameText in MyData.TextTypeOfGameArr)
        {
            dd.options.Add(new TMP_Dropdown.OptionData(typeOfGameText));
        }
        // typeOfGameIdx must be a valid index into TextTypeOfGameArr, because the label lookup
        // below indexes the array with it.
        dd.value = myData.typeOfGameIdx;
        typeOfGameChosenTMPro = typeOfGameLabelGO.GetComponent<TextMeshProUGUI>();
        typeOfGameChosenTMPro.text = MyData.TextTypeOfGameArr[dd.value];

        // ToString uses the current culture, and the save methods accept either ',' or '.' as the
        // decimal separator, so the shown text parses back.
        GameObject.Find("InputCurvatureFrom").GetComponent<TMP_InputField>().text = myData.curvatureFrom.ToString();
        GameObject.Find("InputCurvatureTo").GetComponent<TMP_InputField>().text = myData.curvatureTo.ToString();
    }

    // Update is called once per frame
    void Update()
    {
            
    }

    public void saveCurvFrom()
    {
        TMP_InputField inputField = GameObject.Find("InputCurvatureFrom").GetComponent<TMP_InputField>();
        try
        {
            // Commas are turned into dots and parsed with the invariant culture. Example: "1,5"
            // becomes "1.5", which gives 1.5f.
            myData.curvatureFrom = float.Parse(inputField.text.Replace(',', '.'), CultureInfo.InvariantCulture);
        }
        catch (System.Exception e)
        {
            // On a parse failure both the in-memory value and the stored preference stay
            // unchanged.
            Debug.Log("wrong Input: " + e);
            return;
        }
        // Stored directly under its own key, separately from saveMyData.
        PlayerPrefs.SetFloat("curvatureFrom", myData.curvatureFrom);
    }

    public void saveCurvTo()
    {
        TMP_InputField inputField = GameObject.Find("InputCurvatureTo").GetComponent<TMP_InputField>();
        try
        {
            myData.curvatureTo = float.Parse(inputField.text.Replace(',', '.'), CultureInfo.InvariantCulture);
        }
        catch (System.Exception e)
        {
            Debug.Log("wrong Input: " + e);
            return;
        }
        PlayerPrefs.SetFloat("curvatureTo", myData.curvatureTo);
    }

    public void Play()
    {
        // Saving before the scene switch lets the loaded scene read the current choices.
        myData.saveMyData();
        SceneManager.LoadScene("ArithmeticConstructor");
    }

    public void maxErrCountChosen()
    {
    }

    public void maxUndoCountChosen()
    {
    }

    public void maxMoveCountChosen()
    {
    }

    public void complexityLevelChosen()
    {
    }

    public void blockedLastTaskCntChosen() {
        // Reads the label text rather than the dropdown index. Empty text and the first option
        // both mean 0, and any other text must be an integer.
        string data = blockedLastTaskCntChosenTMPro.text;
        if ("".Equals(data))
        {
            myData.blockedLastTasksCnt = 0;
        }
        else if (blockedLastTaskCntFirstOption.Equals(data))
        {
            myData.blockedLastTasksCnt = 0;
        }
        else
        {
            myData.blockedLastTasksCnt = int.Parse(data);
        }
        myData.saveMyData();
    }

    public void typeOfGameChosen() {
        TMP_Dropdown dd = typeOfGameGO.GetComponent<TMP_Dropdown>();
        // The index is stored as is, because initScene builds the options in the same order as
        // TextTypeOfGameArr.
        myData.typeOfGameIdx = dd.value;
        myData.saveMyData();
    }
}
