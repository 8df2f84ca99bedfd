/*
 * Runs a step-by-step guide with one panel per phase in GuidePanelGOArr, shows one panel at a time
 * and pages through them with back and forward buttons. phase is the panel on screen, and
 * allowedPhase is the furthest phase unlocked through allowPhase. Forward is offered only while
 * the current phase is below allowedPhase. Start caches the controller, records two anchor
 * positions and fills every guide text from MyTexts; setPhase(0) runs Start again. gameOver sets
 * the controller status to GAME_OVER, and setPhase keeps both buttons hidden while that status
 * holds.
 */
using TMPro;
using UnityEngine;

public class GuideObjectManager : MonoBehaviour
{
    public GameObject ctrGO;
    private ArithmeticConstructorGameController ctr = null;

    public GameObject[] GuidePanelGOArr;
	public GameObject HighGuidePanelGO;
	public GameObject ButtonBackGO;
	public GameObject ButtonForwGO;

	// Title of guide game is here
	public GameObject TmprGuideGameTitleGO;
	public TextMeshProUGUI getTmprGuideGameTitle()
	{
		return TmprGuideGameTitleGO.GetComponent<TextMeshProUGUI>();
	}


	public GameObject canvasGO;

	/* currently shown phase */
	public int phase = 0;

	/* currently shown sub phase */
	public int subPhase = 0;

	/* there could be steps we are allowed to by clicking forward */
	public int allowedPhase = 0;

	public GameObject thisIsAPlayFieldTxt00GO;
	public GameObject welcomeTxt01GO;

	public GameObject thisIsAStartConfigSeedTxt10GO;
	public GameObject thereCanBeVariousSeedTxt11GO;

	public GameObject task1Txt2000GO;
	public GameObject canAddNewNumbersTxt211GO;
	public GameObject toDoItPullThemFromHereTxt212GO;
	public GameObject theseAreNegativeNumbersTxt22GO;
	public GameObject ifNeedMoveTheStripeTxt23GO;

	public GameObject itIsImportantTxt30GO;
	public GameObject ruleDescriptionTxt31GO;

	public GameObject theseAreTriplesTxt32GO;
	public GameObject theseAreNotTxt33GO;

	public GameObject task2Txt4000GO;

	public GameObject task3Txt5200GO;
	public GameObject numbersAreToSetSoThatTxt51GO;

	public GameObject thisIsImportantTxt60GO;
	public GameObject noTripleNoSettingTxt61GO;
	public GameObject noConflictAllowedTxt62GO;

	public GameObject goalFindNumberChainTxt70GO;
	public GameObject set8InGreenCellTxt71GO;
	public GameObject solutionTxt72GO;

	public GameObject forwardTxtGO;
	public GameObject backwardTxtGO;

	public GameObject catGO02;

	public GameObject task1Img20GO;
	public GameObject plusSchema34GO;
	/// <summary>
	/// Start overwrites this with the object's current anchorMin, so any value set in the inspector
	/// is replaced.
	/// </summary>
	public Vector2 plusSchema34AnchorMin;

	public GameObject task2Img40GO;

	public GameObject task3Image50GO;
	public GameObject plusSchema52GO;
	public Vector2 plusSchema52AnchorMin;

	public void Start()
	{
		// setPhase relies on ctr, so Start must have run before any phase change.
		ctr = ctrGO.GetComponent<ArithmeticConstructorGameController>();

		plusSchema34AnchorMin = plusSchema34GO.GetComponent<RectTransform>().anchorMin;
		plusSchema52AnchorMin = plusSchema52GO.GetComponent<RectTransform>().anchorMin;

		// Every text is read from MyTexts.inst() when initTexts runs, so running it again picks up
		// whatever strings MyTexts holds at that point.
		initTexts();
	}

	private void initTexts()
	{
		// Phase = 1
		thisIsAPlayFieldTxt00GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextThisIsAPlayField;
		welcomeTxt01GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextWelcomeToArithmeticConstructor;

		// Phase = 2
		thisIsAStartConfigSeedTxt10GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextThisIsAStartConfigurationOrSeed;
		thereCanBeVariousSeedTxt11GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextThereAreVariousSeeds;

		// Phase = 3
		task1Txt2000GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextGuideTask1;
		canAddNewNumbersTxt211GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextYouCanAddNewNumbersToTheField;
		toDoItPullThemFromHereTxt212GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextToDoThatYouHaveToDragThemFromHere;
		theseAreNegativeNumbersTxt22GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextTheseAreNegativeNumbers;
		ifNeedMoveTheStripeTxt23GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextIfYouNeedOtherNumberMoveTheStripe;

		// Phase = 4
		itIsImportantTxt30GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextIMPORTANT;
		ruleDescriptionTxt31GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextThreNumberOnTheRowBuildATripleEtc;
		theseAreTriplesTxt32GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextTheseAreTriples;
		theseAreNotTxt33GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextAnTheseOnesAreNot;

		//Phase = 6 I) -> task2Txt4000GO
		task2Txt4000GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextGuideTask2;

		//Phase = 6 II) -> task3Txt5200GO
		task3Txt5200GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextGuideTask3;
		numbersAreToSetSoThatTxt51GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextNumbersAreToSetInOrderToBuildNewTriples;

		// Phase 7
		thisIsImportantTxt60GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextThisIsImportant;
		noTripleNoSettingTxt61GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextNoSettingAllowedIfNoNewTriple;
		noConflictAllowedTxt62GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextNoSettingAllowedIfConflict;

		// Phase 8
		goalFindNumberChainTxt70GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextGoalOfTheGame;
		set8InGreenCellTxt71GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextExampleSet8InGreenCell;
		solutionTxt72GO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextSolutionColumn;

		// Forward and Backward
		forwardTxtGO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextForward;
		backwardTxtGO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextBackward;
	}


	public void deactivateGame()
	{
		// Hides only the phase panels; HighGuidePanelGO and the buttons keep their state.
		foreach (GameObject go in GuidePanelGOArr)
		{
			go.SetActive(false);
		}
	}

	public void allowPhase(int n)
	{
		// allowedPhase only grows: allowPhase(2) after allowPhase(5) leaves it at 5.
		if (allowedPhase < n)
		{
			allowedPhase = n;
		}
		// Shows forward when n is ahead of the current phase, for example phase 1 and
		// allowPhase(3). It never hides the button; setPhase decides that.
		if (phase < n)
			ButtonForwGO.SetActive(true);
	}

	public void allowNextPhase()
	{
		allowPhase(phase + 1);
	}

	/* can be activated by any controller */
	public void setPhase(int n)
	{
		phase = n;
		if (phase == 0)
		{
			// Besides the texts, this also re-reads the controller and both anchor positions.
			Start(); // re-init texts to actual texts
		}

		// Back is hidden on the first phase, and both buttons stay hidden once the game is over.
		ButtonBackGO.SetActive(phase != 0 && ctr.getStatus() != GAME_STATUS.GAME_OVER);
		// Forward is offered only if a later phase has been unlocked; at phase 3 with allowedPhase
		// 3 it is hidden.
		ButtonForwGO.SetActive(n < allowedPhase && ctr.getStatus() != GAME_STATUS.GAME_OVER);

		HighGuidePanelGO.SetActive(true);

		// The play field is cleared on every phase change, including a re-entry into the same
		// phase.
		ctr.fieldMan.Cleanup();

		// Panel index equals phase, so a phase of -1 or at least the array length hides every
		// panel.
		for (int i = 0; i < GuidePanelGOArr.Length; i++)
		{
			if (i == n)
			{
				GuidePanelGOArr[i].SetActive(true);
			}
			else
				GuidePanelGOArr[i].SetActive(false);
		}

		getTmprGuideGameTitle().text = MyTexts.inst().TextGameRules;
	}

	public void ButtonForwClicked()
	{
		UnityEngine.Debug.Log("ButtonForwClicked");
		setPhase(phase + 1);
		// subPhase is reset after setPhase returns, so setPhase itself never touches subPhase.
		subPhase = 0;
	}

	public void ButtonBackClicked()
	{
		UnityEngine.Debug.Log("ButtonBackClicked");
		setPhase(phase - 1);
		subPhase = 0;
	}

	public void gameOver()
	{
		// The status is set first so that any later setPhase call keeps both buttons hidden.
		ctr.setStatus(GAME_STATUS.GAME_OVER);
		ButtonBackGO.SetActive(false);
		ButtonForwGO.SetActive(false);
	}

}
