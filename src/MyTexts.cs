/*
 * Holds the user-interface strings for one language and hands them out through one lazily built,
 * shared instance. inst() asks getLang() for the language code. On first use, getLang() takes that
 * code from the user's stored language in MyData or, when that is empty, from MyConfig's
 * APP_LANGUAGE. The private constructor copies the texts from MyTextsEn for "en", from MyTextsDe
 * for "de" or from MyTextsRu for any other code. It then calls init(), which indexes part of the
 * texts by field name so that get() can fetch them by a string key. setLang() changes the language
 * and drops the cached instance, so the next inst() call rebuilds it.
 */
using System.Collections.Generic;

/// <summary>
/// Callers read texts in two ways: as public fields of the object returned by inst(), or by name
/// through get(). Within this class the fields are assigned only in the constructor, so an instance
/// keeps the language it was built for. Switching language goes through setLang() and a freshly
/// built instance, not through changes to the existing one.
/// </summary>
internal class MyTexts {
    /// <summary>
    /// Language code that the cached instance belongs to. It is static and so shared by all
    /// callers. It stays null until getLang() resolves it or setLang() sets it. Once it is
    /// non-null, getLang() returns it directly and does not read MyData again.
    /// </summary>
    private static string CURRENT_LANGUAGE;

    /// <summary>
    /// Each public string is filled by the constructor from the field of the same name on the
    /// chosen language class. If that class leaves a text unset, the field here is null. Adding a
    /// text takes three steps: declare it here, copy it in all three constructor branches, and add
    /// it to init() if it must be reachable by name.
    /// </summary>
    public string TextAboutUs;
    public string TextLogin;
    public string TextCancel;
    public string TextAnonymous;
    public string TextLoginForm;
    public string TextLoginFailed;
    public string TextUser;
    public string TextPassword;
    public string TextRegisterANewUser;
    public string TextRegisterForm;
    public string TextUserNameYouWant;
    public string TextYourEmail;
    public string TextPreferredLanguage;
    public string TextLanguage;
    public string TextRepeatPassword;
    public string TextRegister;
    public string TextCopyExistingPlayData;
    /// <summary>
    /// These three messages are entered in TXT under their exact field names, spelling included. A
    /// lookup must therefore pass "TextMsgPassswordsDoNotMatch" and "TextMsgPassswordTooEasy" as
    /// written, or get() returns null.
    /// </summary>
    public string TextMsgNameAlreadyExists;
    public string TextMsgPassswordsDoNotMatch;
    public string TextMsgPassswordTooEasy;
    public string TextStayLoggedIn;
    public string TextBlockedLastTasksCnt;
    public string TextComplexity;
    public string TextBack;
    public string TextContinue;
    public string TextCorrect;
    public string TextColors;
    public string TextClose;
    public string TextEnd;
    public string TextEndOfGuide;
    public string TextErrors;
    public string TextErrorCount;
    public string TextUndoCount;
    public string TextMoveCount;
    public string TextErrorWhileSendingMessage;
    public string TextFeedBack;
    public string TextForTeacher;
    public string TextGameOver;
    public string TextGameType;
    public string TextGameComplexity;
    public string TextUsedNumbers;
    public string TextGameRules;
    public string TextGoOut;
    public string TextImpossibleToGenerateTask;
    public string TextNoTaskGenerated;
    public string TextImpossibleToPlay;
    public string TextRegisteredOk;
    public string TextMessageWasSent;
    public string TextMoveError;
    public string TextMoveNotAllowed;
    public string TextMoveOk;
    public string TextMoves;
    public string TextNewGame;
    public string TextTutorial;
    public string TextOffline;
    public string TextPlay;
    public string TextQuit;
    public string TextMainMenu;
    public string TextSettings;
    public string TextSend;
    public string TextShowSolution;
    public string TextStart;
    public string TextTaskTemplate;
    public string TextFillMarkedCell;
    public string TextUndoNotAllowed;
    public string TextUndoOk;
    public string TextUndos;
    public string TextUndo;
    public string TextWelcome;
    public string TextWelcomeToArithmeticConstructor;
    public string TextYouLost;
    public string TextYouWon;
    public string TextChooseTypeOfGame;
    public string TextGuide;
    public string TextClassic;
    public string TextFreeTraining;
    public string TextRandomSeed;
    public string TextTargetCellWithoutValue;
    public string TextSeveralTargetCells;
    public string TextAnyIntegerNumbers;
    public string TextPositiveNumbersOnly;
    public string TextPositiveNumbersAnd0Only;
    public string TextGameNotImplemented;
    public string TextNoteUsInFivePointScale;
    public string TextNoteIt;
    public string TextDontWantToNote;
    /// <summary>
    /// The array literal is only a default. Each of the three constructor branches replaces it with
    /// the language class's own array, so these English values are overwritten before inst() hands
    /// the object out. The assignment shares that class's array reference rather than copying the
    /// elements. The array is not entered in TXT, so get() cannot return it.
    /// </summary>
    public string[] TextTheNoteArr = new string[] { "The worst !","Bad","Not so good","Good","Excellent !"};
    public string TextThankYouVeryMuchForYourNote;
    public string TextAboutUsContent;
    // Options for Settings to specify the initial complexity
    public string TextComplexityLevel0;
    public string TextComplexityLevel1;
    public string TextComplexityLevel2;
    public string TextComplexityLevel3;
    public string TextComplexityLevel4;
    public string TextComplexityLevel5;
    public string TextComplexityLevel6;
    public string TextComplexityLevel7;
    public string TextComplexityLevel8;
    /// <summary>
    /// Like the complexity level texts above, these three fields are copied by the constructor but
    /// never added in init(). get() therefore returns null for their names, and callers must read
    /// them as fields.
    /// </summary>
    public string TextNoOne_f;
    public string TextNoOne_m;
    public string TextUnlimited;
    public string TextBackgroundColor;
    public string TextHighPanelColor;
    public string TextFreeCellColor;
    public string TextTargetCellColor;
    public string TextConflictCellColor;
    public string TextOccupiedCellColor;
    public string TextSeedCellColor;
    public string TextChooseCellColor;
    public string TextDraggingCellColor;
    public string TextYourNotesWishesToTheGame;
    /// <summary>
    /// Copied in the constructor but given no TXT entry, so it is available only as a field.
    /// </summary>
    public string TextScore;
// Tutorial
    public string TextThisIsAPlayField;
    public string TextThisIsAStartConfigurationOrSeed;
    public string TextThereAreVariousSeeds;
    public string TextGuideTask1;
    public string TextYouCanAddNewNumbersToTheField;
    public string TextToDoThatYouHaveToDragThemFromHere;
    public string TextTheseAreNegativeNumbers;
    public string TextIfYouNeedOtherNumberMoveTheStripe;
    public string TextIMPORTANT;
    public string TextThreNumberOnTheRowBuildATripleEtc;
    public string TextTheseAreTriples;
    public string TextAnTheseOnesAreNot;
    public string TextGuideTask2;
    public string TextGuideTask3;
    public string TextNumbersAreToSetInOrderToBuildNewTriples;
    public string TextThisIsImportant;
    public string TextNoSettingAllowedIfNoNewTriple;
    public string TextNoSettingAllowedIfConflict;
    public string TextGoalOfTheGame;
    public string TextExampleSet8InGreenCell;
    public string TextSolutionColumn;
// End Tutorial       
    public string TextPasswordsNotIdentic;
    public string TextPasswordTooEasy;
    public string TextEmailAlreadyRegistered;
    public string TextUserNameAlreadyRegistered;
    public string TextForward;
    public string TextBackward;
    public string TextYouCompletedTheInitialTrainingCourse;
    public string TextClickUpperRightCornerForChooseAndStartAGame;
    public string TextThanksForPlaying;

    /// <summary>
    /// Name-to-text index built by init(). Keys are the literal strings passed to Add. Values are
    /// the strings the fields held when init() ran. Strings are immutable, so reassigning a field
    /// afterwards would not change its entry. The dictionary is null until init() runs, which
    /// happens at the end of the constructor.
    /// </summary>
    protected Dictionary<string, string> TXT;
    /// <summary>
    /// Rebuilds TXT from scratch by pairing each key with the current value of its field. It must
    /// run after the fields are assigned, which is why the constructor calls it last; run earlier,
    /// it would store nulls. Dictionary.Add throws ArgumentException on a repeated key, so each key
    /// here must stay unique. A second call replaces the whole dictionary rather than adding to it.
    /// </summary>
    protected void init() {
        TXT = new Dictionary<string, string>();
        // Keys are written out as literals rather than derived from the fields, so renaming a
        // field does not rename its key. For example, get("TextLogin") returns whatever TextLogin
        // held when the constructor finished copying.
        TXT.Add("TextAboutUs"                 ,TextAboutUs);
        TXT.Add("TextLogin"                   ,TextLogin);
        TXT.Add("TextLoginFailed"             ,TextLoginFailed);
        TXT.Add("TextCancel"                  ,TextCancel);
        TXT.Add("TextAnonymous"               ,TextAnonymous);
        TXT.Add("TextLoginForm"               ,TextLoginForm);
        TXT.Add("TextUser"                    ,TextUser);
        TXT.Add("TextPassword"                ,TextPassword);
        TXT.Add("TextRegisterANewUser"        ,TextRegisterANewUser);
        TXT.Add("TextRegisterForm"            ,TextRegisterForm);
        TXT.Add("TextUserNameYouWant"         ,TextUserNameYouWant);
        TXT.Add("TextYourEmail"               ,TextYourEmail);
        TXT.Add("TextPreferredLanguage"       ,TextPreferredLanguage);
        TXT.Add("TextLanguage"                ,TextLanguage);
        TXT.Add("TextRepeatPassword"          ,TextRepeatPassword);
        TXT.Add("TextRegister"                ,TextRegister);
        TXT.Add("TextCopyExistingPlayData"    ,TextCopyExistingPlayData);
        TXT.Add("TextMsgNameAlreadyExists"    ,TextMsgNameAlreadyExists);
        TXT.Add("TextMsgPassswordsDoNotMatch" ,TextMsgPassswordsDoNotMatch);
        TXT.Add("TextMsgPassswordTooEasy"     ,TextMsgPassswordTooEasy);
        TXT.Add("TextStayLoggedIn"            ,TextStayLoggedIn);
        TXT.Add("TextBlockedLastTasksCnt"     ,TextBlockedLastTasksCnt);
        // The order of these Add calls does not follow the field list, and it has no effect on
        // lookups, which go by key only.
        TXT.Add("TextBack"                    ,TextBack);
        TXT.Add("TextComplexity"              ,TextComplexity);
        TXT.Add("TextContinue"                ,TextContinue);
        TXT.Add("TextCorrect"                 ,TextCorrect);
        TXT.Add("TextColors"                  ,TextColors);
        TXT.Add("TextClose"                   ,TextClose);
        TXT.Add("TextEnd"                     ,TextEnd);
        TXT.Add("TextEndOfGuide"              ,TextEndOfGuide);
        TXT.Add("TextErrors"                  ,TextErrors);
        TXT.Add("TextErrorCount"              ,TextErrorCount);
        TXT.Add("TextUndoCount"               ,TextUndoCount);
        TXT.Add("TextMoveCount"               ,TextMoveCount);
        TXT.Add("TextErrorWhileSendingMessage",TextErrorWhileSendingMessage);
        TXT.Add("TextFeedBack"                ,TextFeedBack);
        TXT.Add("TextForTeacher"              ,TextForTeacher);
        TXT.Add("TextGameOver"                ,TextGameOver);
        TXT.Add("TextGameType"                ,TextGameType);
        TXT.Add("TextGameComplexity"          ,TextGameComplexity);
        TXT.Add("TextUsedNumbers"             ,TextUsedNumbers);
        TXT.Add("TextGameRules"               ,TextGameRules);
        TXT.Add("TextGoOut"                   ,TextGoOut);
        TXT.Add("TextImpossibleToGenerateTask",TextImpossibleToGenerateTask);
        TXT.Add("TextNoTaskGenerated"         ,TextNoTaskGenerated);
        TXT.Add("TextImpossibleToPlay"        ,TextImpossibleToPlay);
        TXT.Add("TextRegisteredOk"            ,TextRegisteredOk);
        TXT.Add("TextMessageWasSent"          ,TextMessageWasSent);
        TXT.Add("TextMoveError"               ,TextMoveError);
        TXT.Add("TextMoveNotAllowed"          ,TextMoveNotAllowed);
        TXT.Add("TextMoveOk"                  ,TextMoveOk);
        TXT.Add("TextMoves"                   ,TextMoves);
        TXT.Add("TextNewGame"                 ,TextNewGame);
        TXT.Add("TextTutorial"                ,TextTutorial);
        TXT.Add("TextOffline"                 ,TextOffline);
        TXT.Add("TextPlay"                    ,TextPlay);
        TXT.Add("TextQuit"                    ,TextQuit);
        TXT.Add("TextMainMenu"                ,TextMainMenu);
        TXT.Add("TextSettings"                ,TextSettings);
        TXT.Add("TextShowSolution"            ,TextShowSolution);
        TXT.Add("TextStart"                   ,TextStart);
        TXT.Add("TextSend"                    ,TextSend);
        TXT.Add("TextTaskTemplate"            ,TextTaskTemplate);
        TXT.Add("TextFillMarkedCell"          ,TextFillMarkedCell);
        TXT.Add("TextUndoNotAllowed"          ,TextUndoNotAllowed);
        TXT.Add("TextUndoOk"                  ,TextUndoOk);
        TXT.Add("TextUndos"                   ,TextUndos);
        TXT.Add("TextUndo"                    ,TextUndo);
        TXT.Add("TextWelcome"                 ,TextWelcome);
        TXT.Add("TextWelcomeToArithmeticConstructor" ,TextWelcomeToArithmeticConstructor);
        TXT.Add("TextYouLost"                 ,TextYouLost);
        TXT.Add("TextYouWon"                  ,TextYouWon);
        TXT.Add("TextChooseTypeOfGame"        ,TextChooseTypeOfGame);
        TXT.Add("TextGuide"                   ,TextGuide);
        TXT.Add("TextClassic"                 ,TextClassic);
        TXT.Add("TextFreeTraining"            ,TextFreeTraining);
        TXT.Add("TextRandomSeed"              ,TextRandomSeed);
        TXT.Add("TextTargetCellWithoutValue"  ,TextTargetCellWithoutValue);
        TXT.Add("TextSeveralTargetCells"      ,TextSeveralTargetCells);
        // TextAnyIntegerNumbers sits next to these two fields in the field list but has no entry
        // here. get("TextAnyIntegerNumbers") therefore returns null even though the constructor
        // fills that field.
        TXT.Add("TextPositiveNumbersOnly"     ,TextPositiveNumbersOnly);
        TXT.Add("TextPositiveNumbersAnd0Only" ,TextPositiveNumbersAnd0Only);
        TXT.Add("TextGameNotImplemented"      ,TextGameNotImplemented);
        TXT.Add("TextNoteUsInFivePointScale"  ,TextNoteUsInFivePointScale);
        TXT.Add("TextThankYouVeryMuchForYourNote",TextThankYouVeryMuchForYourNote);
        TXT.Add("TextNoteIt"                  ,TextNoteIt);
        TXT.Add("TextDontWantToNote"          ,TextDontWantToNote);
        TXT.Add("TextAboutUsContent"          ,TextAboutUsContent);
        TXT.Add("TextBackgroundColor"         ,TextBackgroundColor);
        TXT.Add("TextHighPanelColor"          ,TextHighPanelColor);
        TXT.Add("TextFreeCellColor"           ,TextFreeCellColor);
        TXT.Add("TextTargetCellColor"         ,TextTargetCellColor);
        TXT.Add("TextConflictCellColor"       ,TextConflictCellColor);
        TXT.Add("TextOccupiedCellColor"       ,TextOccupiedCellColor);
        TXT.Add("TextSeedCellColor"           ,TextSeedCellColor);
        TXT.Add("TextChooseCellColor"         ,TextChooseCellColor);
        TXT.Add("TextDraggingCellColor"       ,TextDraggingCellColor);
        TXT.Add("TextYourNotesWishesToTheGame",TextYourNotesWishesToTheGame);
        TXT.Add("TextForward"                 ,TextForward);
        TXT.Add("TextBackward"                ,TextBackward);
        // This key lacks the "Text" prefix that the other keys carry. get("ThanksForPlaying")
        // finds this text, while get("TextThanksForPlaying") returns null.
        TXT.Add("ThanksForPlaying"            ,TextThanksForPlaying);
    }
    /// <summary>
    /// Looks a text up by its TXT key. An absent key yields null instead of an exception, and so
    /// does a present key whose stored value is null, so a caller cannot tell the two cases apart.
    /// A null key makes TryGetValue throw ArgumentNullException. For example, get("TextQuit")
    /// returns the TextQuit copied from the chosen language class, and get("TextScore") returns
    /// null.
    /// </summary>
    public string get(string key) {
        string s;
        // On a miss, TryGetValue sets s to null; the early return keeps that case explicit.
        if (!TXT.TryGetValue(key, out s))
            return null;
        return s;
    }

    /// <summary>
    /// Private, so inst() is the only way to obtain an instance. The language code selects the
    /// source class, whose fields are then copied one by one into this object. Each test is written
    /// as "en".Equals(lang) with the literal as receiver, so a null lang does not throw; it fails
    /// both tests and falls into the last branch.
    /// </summary>
    private MyTexts(string lang) { 
         if ("en".Equals(lang)) {
            // A new MyTextsEn is created on every construction and is not kept afterwards. Only
            // the strings it supplied remain, and TextTheNoteArr refers to the same array object
            // that it created.
            MyTextsEn me = new MyTextsEn();
            TextAboutUs = me.TextAboutUs;
            TextLogin = me.TextLogin;
            TextCancel = me.TextCancel;
            TextAnonymous = me.TextAnonymous;
            TextLoginForm = me.TextLoginForm;
            TextLoginFailed = me.TextLoginFailed;
            TextUser = me.TextUser;
            TextPassword = me.TextPassword;
            TextRegisterANewUser = me.TextRegisterANewUser;
            TextRegisterForm = me.TextRegisterForm;
            TextUserNameYouWant = me.TextUserNameYouWant;
            TextYourEmail = me.TextYourEmail;
            TextPreferredLanguage = me.TextPreferredLanguage;
            TextLanguage = me.TextLanguage;
            TextRepeatPassword = me.TextRepeatPassword;
            TextRegister = me.TextRegister;
            TextCopyExistingPlayData = me.TextCopyExistingPlayData;
            TextMsgNameAlreadyExists = me.TextMsgNameAlreadyExists;
            TextMsgPassswordsDoNotMatch = me.TextMsgPassswordsDoNotMatch;
            TextMsgPassswordTooEasy = me.TextMsgPassswordTooEasy;
            TextStayLoggedIn = me.TextStayLoggedIn;
            TextBlockedLastTasksCnt = me.TextBlockedLastTasksCnt;
            TextComplexity = me.TextComplexity;
            TextBack = me.TextBack;
            TextContinue = me.TextContinue;
            TextCorrect = me.TextCorrect;
            TextColors = me.TextColors;
            TextClose = me.TextClose;
            TextEnd = me.TextEnd;
            TextEndOfGuide = me.TextEndOfGuide;
            TextErrors = me.TextErrors;
            TextErrorCount = me.TextErrorCount;
            TextUndoCount = me.TextUndoCount;
            TextMoveCount = me.TextMoveCount;
            TextErrorWhileSendingMessage = me.TextErrorWhileSendingMessage;
            TextFeedBack = me.TextFeedBack;
            TextForTeacher = me.TextForTeacher;
            TextGameOver = me.TextGameOver;
            TextGameType = me.TextGameType;
            TextGameComplexity = me.TextGameComplexity;
            TextUsedNumbers = me.TextUsedNumbers;
            TextGameRules = me.TextGameRules;
            TextGoOut = me.TextGoOut;
            TextImpossibleToGenerateTask = me.TextImpossibleToGenerateTask;
            TextNoTaskGenerated = me.TextNoTaskGenerated;
            TextImpossibleToPlay = me.TextImpossibleToPlay;
            TextRegisteredOk = me.TextRegisteredOk;
            TextMessageWasSent = me.TextMessageWasSent;
            TextMoveError = me.TextMoveError;
            TextMoveNotAllowed = me.TextMoveNotAllowed;
            TextMoveOk = me.TextMoveOk;
            TextMoves = me.TextMoves;
            TextNewGame = me.TextNewGame;
            TextTutorial = me.TextTutorial;
            TextOffline = me.TextOffline;
            TextPlay = me.TextPlay;
            TextQuit = me.TextQuit;
            TextMainMenu = me.TextMainMenu;
            TextSettings = me.TextSettings;
            TextSend = me.TextSend;
            TextShowSolution = me.TextShowSolution;
            TextStart = me.TextStart;
            TextTaskTemplate = me.TextTaskTemplate;
            TextFillMarkedCell = me.TextFillMarkedCell;
            TextUndoNotAllowed = me.TextUndoNotAllowed;
            TextUndoOk = me.TextUndoOk;
            TextUndos = me.TextUndos;
            TextUndo = me.TextUndo;
            TextWelcome = me.TextWelcome;
            TextWelcomeToArithmeticConstructor = me.TextWelcomeToArithmeticConstructor;
            TextYouLost = me.TextYouLost;
            TextYouWon = me.TextYouWon;
            TextChooseTypeOfGame = me.TextChooseTypeOfGame;
            TextGuide = me.TextGuide;
            TextClassic = me.TextClassic;
            TextFreeTraining = me.TextFreeTraining;
            TextRandomSeed = me.TextRandomSeed;
            TextTargetCellWithoutValue = me.TextTargetCellWithoutValue;
            TextSeveralTargetCells = me.TextSeveralTargetCells;
            TextAnyIntegerNumbers = me.TextAnyIntegerNumbers;
            TextPositiveNumbersOnly = me.TextPositiveNumbersOnly;
            TextPositiveNumbersAnd0Only = me.TextPositiveNumbersAnd0Only;
            TextGameNotImplemented = me.TextGameNotImplemented;
            TextNoteUsInFivePointScale = me.TextNoteUsInFivePointScale;
            TextNoteIt = me.TextNoteIt;
            TextDontWantToNote = me.TextDontWantToNote;
            TextThankYouVeryMuchForYourNote = me.TextThankYouVeryMuchForYourNote;
            TextAboutUsContent = me.TextAboutUsContent;
            TextComplexityLevel0 = me.TextComplexityLevel0;
            TextComplexityLevel1 = me.TextComplexityLevel1;
            TextComplexityLevel2 = me.TextComplexityLevel2;
            TextComplexityLevel3 = me.TextComplexityLevel3;
            TextComplexityLevel4 = me.TextComplexityLevel4;
            TextComplexityLevel5 = me.TextComplexityLevel5;
            TextComplexityLevel6 = me.TextComplexityLevel6;
            TextComplexityLevel7 = me.TextComplexityLevel7;
            TextComplexityLevel8 = me.TextComplexityLevel8;
            TextNoOne_f = me.TextNoOne_f;
            TextNoOne_m = me.TextNoOne_m;
            TextUnlimited = me.TextUnlimited;
            TextBackgroundColor = me.TextBackgroundColor;
            TextHighPanelColor = me.TextHighPanelColor;
            TextFreeCellColor = me.TextFreeCellColor;
            TextTargetCellColor = me.TextTargetCellColor;
            TextConflictCellColor = me.TextConflictCellColor;
            TextOccupiedCellColor = me.TextOccupiedCellColor;
            TextSeedCellColor = me.TextSeedCellColor;
            TextChooseCellColor = me.TextChooseCellColor;
            TextDraggingCellColor = me.TextDraggingCellColor;
            TextYourNotesWishesToTheGame = me.TextYourNotesWishesToTheGame;
            TextScore = me.TextScore;
            TextThisIsAPlayField = me.TextThisIsAPlayField;
            TextThisIsAStartConfigurationOrSeed = me.TextThisIsAStartConfigurationOrSeed;
            TextThereAreVariousSeeds = me.TextThereAreVariousSeeds;
            TextGuideTask1 = me.TextGuideTask1;
            TextYouCanAddNewNumbersToTheField = me.TextYouCanAddNewNumbersToTheField;
            TextToDoThatYouHaveToDragThemFromHere = me.TextToDoThatYouHaveToDragThemFromHere;
            TextTheseAreNegativeNumbers = me.TextTheseAreNegativeNumbers;
            TextIfYouNeedOtherNumberMoveTheStripe = me.TextIfYouNeedOtherNumberMoveTheStripe;
            TextIMPORTANT = me.TextIMPORTANT;
            TextThreNumberOnTheRowBuildATripleEtc = me.TextThreNumberOnTheRowBuildATripleEtc;
            TextTheseAreTriples = me.TextTheseAreTriples;
            TextAnTheseOnesAreNot = me.TextAnTheseOnesAreNot;
            TextGuideTask2 = me.TextGuideTask2;
            TextGuideTask3 = me.TextGuideTask3;
            TextNumbersAreToSetInOrderToBuildNewTriples = me.TextNumbersAreToSetInOrderToBuildNewTriples;
            TextThisIsImportant = me.TextThisIsImportant;
            TextNoSettingAllowedIfNoNewTriple = me.TextNoSettingAllowedIfNoNewTriple;
            TextNoSettingAllowedIfConflict = me.TextNoSettingAllowedIfConflict;
            TextGoalOfTheGame = me.TextGoalOfTheGame;
            TextExampleSet8InGreenCell = me.TextExampleSet8InGreenCell;
            TextSolutionColumn = me.TextSolutionColumn;
            TextPasswordsNotIdentic = me.TextPasswordsNotIdentic;
            TextPasswordTooEasy = me.TextPasswordTooEasy;
            TextEmailAlreadyRegistered = me.TextEmailAlreadyRegistered;
            TextUserNameAlreadyRegistered = me.TextUserNameAlreadyRegistered;
            // Overwrites the default array from the field initializer with the English class's
            // array reference. If that class returns null here, the field becomes null as well.
            TextTheNoteArr = me.TextTheNoteArr;
            TextForward = me.TextForward;
            TextBackward = me.TextBackward;
            TextYouCompletedTheInitialTrainingCourse = me.TextYouCompletedTheInitialTrainingCourse;
            TextClickUpperRightCornerForChooseAndStartAGame = me.TextClickUpperRightCornerForChooseAndStartAGame;
            TextThanksForPlaying = me.TextThanksForPlaying;
        } else if ("de".Equals(lang)) {
            MyTextsDe me = new MyTextsDe();
            TextAboutUs = me.TextAboutUs;
            TextLogin = me.TextLogin;
            TextCancel = me.TextCancel;
            TextAnonymous = me.TextAnonymous;
            TextLoginForm = me.TextLoginForm;
            TextLoginFailed = me.TextLoginFailed;
            TextUser = me.TextUser;
            TextPassword = me.TextPassword;
            TextRegisterANewUser = me.TextRegisterANewUser;
            TextRegisterForm = me.TextRegisterForm;
            TextUserNameYouWant = me.TextUserNameYouWant;
            TextYourEmail = me.TextYourEmail;
            TextPreferredLanguage = me.TextPreferredLanguage;
            TextLanguage = me.TextLanguage;
            TextRepeatPassword = me.TextRepeatPassword;
            TextRegister = me.TextRegister;
            TextCopyExistingPlayData = me.TextCopyExistingPlayData;
            TextMsgNameAlreadyExists = me.TextMsgNameAlreadyExists;
            TextMsgPassswordsDoNotMatch = me.TextMsgPassswordsDoNotMatch;
            TextMsgPassswordTooEasy = me.TextMsgPassswordTooEasy;
            TextStayLoggedIn = me.TextStayLoggedIn;
            TextBlockedLastTasksCnt = me.TextBlockedLastTasksCnt;
            TextComplexity = me.TextComplexity;
            TextBack = me.TextBack;
            TextContinue = me.TextContinue;
            TextCorrect = me.TextCorrect;
            TextColors = me.TextColors;
            TextClose = me.TextClose;
            TextEnd = me.TextEnd;
            TextEndOfGuide = me.TextEndOfGuide;
            TextErrors = me.TextErrors;
            TextErrorCount = me.TextErrorCount;
            TextUndoCount = me.TextUndoCount;
            TextMoveCount = me.TextMoveCount;
            TextErrorWhileSendingMessage = me.TextErrorWhileSendingMessage;
            TextFeedBack = me.TextFeedBack;
            TextForTeacher = me.TextForTeacher;
            TextGameOver = me.TextGameOver;
            TextGameType = me.TextGameType;
            TextGameComplexity = me.TextGameComplexity;
            TextUsedNumbers = me.TextUsedNumbers;
            TextGameRules = me.TextGameRules;
            TextGoOut = me.TextGoOut;
            TextImpossibleToGenerateTask = me.TextImpossibleToGenerateTask;
            TextNoTaskGenerated = me.TextNoTaskGenerated;
            TextImpossibleToPlay = me.TextImpossibleToPlay;
            TextRegisteredOk = me.TextRegisteredOk;
            TextMessageWasSent = me.TextMessageWasSent;
            TextMoveError = me.TextMoveError;
            TextMoveNotAllowed = me.TextMoveNotAllowed;
            TextMoveOk = me.TextMoveOk;
            TextMoves = me.TextMoves;
            TextNewGame = me.TextNewGame;
            TextTutorial = me.TextTutorial;
            TextOffline = me.TextOffline;
            TextPlay = me.TextPlay;
            TextQuit = me.TextQuit;
            TextMainMenu = me.TextMainMenu;
            TextSettings = me.TextSettings;
            TextSend = me.TextSend;
            TextShowSolution = me.TextShowSolution;
            TextStart = me.TextStart;
            TextTaskTemplate = me.TextTaskTemplate;
            TextFillMarkedCell = me.TextFillMarkedCell;
            TextUndoNotAllowed = me.TextUndoNotAllowed;
            TextUndoOk = me.TextUndoOk;
            TextUndos = me.TextUndos;
            TextUndo = me.TextUndo;
            TextWelcome = me.TextWelcome;
            TextWelcomeToArithmeticConstructor = me.TextWelcomeToArithmeticConstructor;
            TextYouLost = me.TextYouLost;
            TextYouWon = me.TextYouWon;
            TextChooseTypeOfGame = me.TextChooseTypeOfGame;
            TextGuide = me.TextGuide;
            TextClassic = me.TextClassic;
            TextFreeTraining = me.TextFreeTraining;
            TextRandomSeed = me.TextRandomSeed;
            TextTargetCellWithoutValue = me.TextTargetCellWithoutValue;
            TextSeveralTargetCells = me.TextSeveralTargetCells;
            TextAnyIntegerNumbers = me.TextAnyIntegerNumbers;
            TextPositiveNumbersOnly = me.TextPositiveNumbersOnly;
            TextPositiveNumbersAnd0Only = me.TextPositiveNumbersAnd0Only;
            TextGameNotImplemented = me.TextGameNotImplemented;
            TextNoteUsInFivePointScale = me.TextNoteUsInFivePointScale;
            TextNoteIt = me.TextNoteIt;
            TextDontWantToNote = me.TextDontWantToNote;
            TextThankYouVeryMuchForYourNote = me.TextThankYouVeryMuchForYourNote;
            TextAboutUsContent = me.TextAboutUsContent;
            TextComplexityLevel0 = me.TextComplexityLevel0;
            TextComplexityLevel1 = me.TextComplexityLevel1;
            TextComplexityLevel2 = me.TextComplexityLevel2;
            TextComplexityLevel3 = me.TextComplexityLevel3;
            TextComplexityLevel4 = me.TextComplexityLevel4;
            TextComplexityLevel5 = me.TextComplexityLevel5;
            TextComplexityLevel6 = me.TextComplexityLevel6;
            TextComplexityLevel7 = me.TextComplexityLevel7;
            TextComplexityLevel8 = me.TextComplexityLevel8;
            TextNoOne_f = me.TextNoOne_f;
            TextNoOne_m = me.TextNoOne_m;
            TextUnlimited = me.TextUnlimited;
            TextBackgroundColor = me.TextBackgroundColor;
            TextHighPanelColor = me.TextHighPanelColor;
            TextFreeCellColor = me.TextFreeCellColor;
            TextTargetCellColor = me.TextTargetCellColor;
            TextConflictCellColor = me.TextConflictCellColor;
            TextOccupiedCellColor = me.TextOccupiedCellColor;
            TextSeedCellColor = me.TextSeedCellColor;
            TextChooseCellColor = me.TextChooseCellColor;
            TextDraggingCellColor = me.TextDraggingCellColor;
            TextYourNotesWishesToTheGame = me.TextYourNotesWishesToTheGame;
            TextScore = me.TextScore;
            TextThisIsAPlayField = me.TextThisIsAPlayField;
            TextThisIsAStartConfigurationOrSeed = me.TextThisIsAStartConfigurationOrSeed;
            TextThereAreVariousSeeds = me.TextThereAreVariousSeeds;
            TextGuideTask1 = me.TextGuideTask1;
            TextYouCanAddNewNumbersToTheField = me.TextYouCanAddNewNumbersToTheField;
            TextToDoThatYouHaveToDragThemFromHere = me.TextToDoThatYouHaveToDragThemFromHere;
            TextTheseAreNegativeNumbers = me.TextTheseAreNegativeNumbers;
            TextIfYouNeedOtherNumberMoveTheStripe = me.TextIfYouNeedOtherNumberMoveTheStripe;
            TextIMPORTANT = me.TextIMPORTANT;
            TextThreNumberOnTheRowBuildATripleEtc = me.TextThreNumberOnTheRowBuildATripleEtc;
            TextTheseAreTriples = me.TextTheseAreTriples;
            TextAnTheseOnesAreNot = me.TextAnTheseOnesAreNot;
            TextGuideTask2 = me.TextGuideTask2;
            TextGuideTask3 = me.TextGuideTask3;
            TextNumbersAreToSetInOrderToBuildNewTriples = me.TextNumbersAreToSetInOrderToBuildNewTriples;
            TextThisIsImportant = me.TextThisIsImportant;
            TextNoSettingAllowedIfNoNewTriple = me.TextNoSettingAllowedIfNoNewTriple;
            TextNoSettingAllowedIfConflict = me.TextNoSettingAllowedIfConflict;
            TextGoalOfTheGame = me.TextGoalOfTheGame;
            TextExampleSet8InGreenCell = me.TextExampleSet8InGreenCell;
            TextSolutionColumn = me.TextSolutionColumn;
            TextPasswordsNotIdentic = me.TextPasswordsNotIdentic;
            TextPasswordTooEasy = me.TextPasswordTooEasy;
            TextEmailAlreadyRegistered = me.TextEmailAlreadyRegistered;
            TextUserNameAlreadyRegistered = me.TextUserNameAlreadyRegistered;
            TextTheNoteArr = me.TextTheNoteArr;
            TextForward = me.TextForward;
            TextBackward = me.TextBackward;
            TextYouCompletedTheInitialTrainingCourse = me.TextYouCompletedTheInitialTrainingCourse;
            TextClickUpperRightCornerForChooseAndStartAGame = me.TextClickUpperRightCornerForChooseAndStartAGame;
            TextThanksForPlaying = me.TextThanksForPlaying;
        } else {
            // Same copy list as the two branches above, drawn from MyTextsRu, including the
            // replacement of TextTheNoteArr.
            MyTextsRu me = new MyTextsRu();
            TextAboutUs = me.TextAboutUs;
            TextLogin = me.TextLogin;
            TextCancel = me.TextCancel;
            TextAnonymous = me.TextAnonymous;
            TextLoginForm = me.TextLoginForm;
            TextLoginFailed = me.TextLoginFailed;
            TextUser = me.TextUser;
            TextPassword = me.TextPassword;
            TextRegisterANewUser = me.TextRegisterANewUser;
            TextRegisterForm = me.TextRegisterForm;
            TextUserNameYouWant = me.TextUserNameYouWant;
            TextYourEmail = me.TextYourEmail;
            TextPreferredLanguage = me.TextPreferredLanguage;
            TextLanguage = me.TextLanguage;
            TextRepeatPassword = me.TextRepeatPassword;
            TextRegister = me.TextRegister;
            TextCopyExistingPlayData = me.TextCopyExistingPlayData;
            TextMsgNameAlreadyExists = me.TextMsgNameAlreadyExists;
            TextMsgPassswordsDoNotMatch = me.TextMsgPassswordsDoNotMatch;
            TextMsgPassswordTooEasy = me.TextMsgPassswordTooEasy;
            TextStayLoggedIn = me.TextStayLoggedIn;
            TextBlockedLastTasksCnt = me.TextBlockedLastTasksCnt;
            TextComplexity = me.TextComplexity;
            TextBack = me.TextBack;
            TextContinue = me.TextContinue;
            TextCorrect = me.TextCorrect;
            TextColors = me.TextColors;
            TextClose = me.TextClose;
            TextEnd = me.TextEnd;
            TextEndOfGuide = me.TextEndOfGuide;
            TextErrors = me.TextErrors;
            TextErrorCount = me.TextErrorCount;
            TextUndoCount = me.TextUndoCount;
            TextMoveCount = me.TextMoveCount;
            TextErrorWhileSendingMessage = me.TextErrorWhileSendingMessage;
            TextFeedBack = me.TextFeedBack;
            TextForTeacher = me.TextForTeacher;
            TextGameOver = me.TextGameOver;
            TextGameType = me.TextGameType;
            TextGameComplexity = me.TextGameComplexity;
            TextUsedNumbers = me.TextUsedNumbers;
            TextGameRules = me.TextGameRules;
            TextGoOut = me.TextGoOut;
            TextImpossibleToGenerateTask = me.TextImpossibleToGenerateTask;
            TextNoTaskGenerated = me.TextNoTaskGenerated;
            TextImpossibleToPlay = me.TextImpossibleToPlay;
            TextRegisteredOk = me.TextRegisteredOk;
            TextMessageWasSent = me.TextMessageWasSent;
            TextMoveError = me.TextMoveError;
            TextMoveNotAllowed = me.TextMoveNotAllowed;
            TextMoveOk = me.TextMoveOk;
            TextMoves = me.TextMoves;
            TextNewGame = me.TextNewGame;
            TextTutorial = me.TextTutorial;
            TextOffline = me.TextOffline;
            TextPlay = me.TextPlay;
            TextQuit = me.TextQuit;
            TextMainMenu = me.TextMainMenu;
            TextSettings = me.TextSettings;
            TextSend = me.TextSend;
            TextShowSolution = me.TextShowSolution;
            TextStart = me.TextStart;
            TextTaskTemplate = me.TextTaskTemplate;
            TextFillMarkedCell = me.TextFillMarkedCell;
            TextUndoNotAllowed = me.TextUndoNotAllowed;
            TextUndoOk = me.TextUndoOk;
            TextUndos = me.TextUndos;
            TextUndo = me.TextUndo;
            TextWelcome = me.TextWelcome;
            TextWelcomeToArithmeticConstructor = me.TextWelcomeToArithmeticConstructor;
            TextYouLost = me.TextYouLost;
            TextYouWon = me.TextYouWon;
            TextChooseTypeOfGame = me.TextChooseTypeOfGame;
            TextGuide = me.TextGuide;
            TextClassic = me.TextClassic;
            TextFreeTraining = me.TextFreeTraining;
            TextRandomSeed = me.TextRandomSeed;
            TextTargetCellWithoutValue = me.TextTargetCellWithoutValue;
            TextSeveralTargetCells = me.TextSeveralTargetCells;
            TextAnyIntegerNumbers = me.TextAnyIntegerNumbers;
            TextPositiveNumbersOnly = me.TextPositiveNumbersOnly;
            TextPositiveNumbersAnd0Only = me.TextPositiveNumbersAnd0Only;
            TextGameNotImplemented = me.TextGameNotImplemented;
            TextNoteUsInFivePointScale = me.TextNoteUsInFivePointScale;
            TextNoteIt = me.TextNoteIt;
            TextDontWantToNote = me.TextDontWantToNote;
            TextThankYouVeryMuchForYourNote = me.TextThankYouVeryMuchForYourNote;
            TextAboutUsContent = me.TextAboutUsContent;
            TextComplexityLevel0 = me.TextComplexityLevel0;
            TextComplexityLevel1 = me.TextComplexityLevel1;
            TextComplexityLevel2 = me.TextComplexityLevel2;
            TextComplexityLevel3 = me.TextComplexityLevel3;
            TextComplexityLevel4 = me.TextComplexityLevel4;
            TextComplexityLevel5 = me.TextComplexityLevel5;
            TextComplexityLevel6 = me.TextComplexityLevel6;
            TextComplexityLevel7 = me.TextComplexityLevel7;
            TextComplexityLevel8 = me.TextComplexityLevel8;
            TextNoOne_f = me.TextNoOne_f;
            TextNoOne_m = me.TextNoOne_m;
            TextUnlimited = me.TextUnlimited;
            TextBackgroundColor = me.TextBackgroundColor;
            TextHighPanelColor = me.TextHighPanelColor;
            TextFreeCellColor = me.TextFreeCellColor;
            TextTargetCellColor = me.TextTargetCellColor;
            TextConflictCellColor = me.TextConflictCellColor;
            TextOccupiedCellColor = me.TextOccupiedCellColor;
            TextSeedCellColor = me.TextSeedCellColor;
            TextChooseCellColor = me.TextChooseCellColor;
            TextDraggingCellColor = me.TextDraggingCellColor;
            TextYourNotesWishesToTheGame = me.TextYourNotesWishesToTheGame;
            TextScore = me.TextScore;
            TextThisIsAPlayField = me.TextThisIsAPlayField;
            TextThisIsAStartConfigurationOrSeed = me.TextThisIsAStartConfigurationOrSeed;
            TextThereAreVariousSeeds = me.TextThereAreVariousSeeds;
            TextGuideTask1 = me.TextGuideTask1;
            TextYouCanAddNewNumbersToTheField = me.TextYouCanAddNewNumbersToTheField;
            TextToDoThatYouHaveToDragThemFromHere = me.TextToDoThatYouHaveToDragThemFromHere;
            TextTheseAreNegativeNumbers = me.TextTheseAreNegativeNumbers;
            TextIfYouNeedOtherNumberMoveTheStripe = me.TextIfYouNeedOtherNumberMoveTheStripe;
            TextIMPORTANT = me.TextIMPORTANT;
            TextThreNumberOnTheRowBuildATripleEtc = me.TextThreNumberOnTheRowBuildATripleEtc;
            TextTheseAreTriples = me.TextTheseAreTriples;
            TextAnTheseOnesAreNot = me.TextAnTheseOnesAreNot;
            TextGuideTask2 = me.TextGuideTask2;
            TextGuideTask3 = me.TextGuideTask3;
            TextNumbersAreToSetInOrderToBuildNewTriples = me.TextNumbersAreToSetInOrderToBuildNewTriples;
            TextThisIsImportant = me.TextThisIsImportant;
            TextNoSettingAllowedIfNoNewTriple = me.TextNoSettingAllowedIfNoNewTriple;
            TextNoSettingAllowedIfConflict = me.TextNoSettingAllowedIfConflict;
            TextGoalOfTheGame = me.TextGoalOfTheGame;
            TextExampleSet8InGreenCell = me.TextExampleSet8InGreenCell;
            TextSolutionColumn = me.TextSolutionColumn;
            TextPasswordsNotIdentic = me.TextPasswordsNotIdentic;
            TextPasswordTooEasy = me.TextPasswordTooEasy;
            TextEmailAlreadyRegistered = me.TextEmailAlreadyRegistered;
            TextUserNameAlreadyRegistered = me.TextUserNameAlreadyRegistered;
            TextTheNoteArr = me.TextTheNoteArr;
            TextForward = me.TextForward;
            TextBackward = me.TextBackward;
            TextYouCompletedTheInitialTrainingCourse = me.TextYouCompletedTheInitialTrainingCourse;
            TextClickUpperRightCornerForChooseAndStartAGame = me.TextClickUpperRightCornerForChooseAndStartAGame;
            TextThanksForPlaying = me.TextThanksForPlaying;
        }
        // Runs after whichever branch was taken, so the dictionary indexes the texts that branch
        // just copied. Moved above the branches, it would fill TXT with nulls.
        init();
    }

    /// <summary>
    /// Cached instance for CURRENT_LANGUAGE. It is null until the first inst() call, and it becomes
    /// null again whenever setLang() switches to a different code.
    /// </summary>
    private static MyTexts instance;
    
    /// <summary>
    /// Changes the language used by later inst() calls. A code equal to the current one is ignored,
    /// and the cached instance is kept. A different code is stored, and instance is cleared so that
    /// it is rebuilt on demand. Texts already read from the old instance are unaffected. Only these
    /// two static fields change here; MyData's stored language and languageIdx keep their values.
    /// </summary>
    public static void setLang(string currLang) {
        // Equals is called on currLang, so a null argument throws NullReferenceException, while a
        // null CURRENT_LANGUAGE merely compares unequal. For example, with "en" current,
        // setLang("de") stores "de" and resets instance, while setLang("en") does nothing.
        if (!currLang.Equals(MyTexts.CURRENT_LANGUAGE)) {
            MyTexts.CURRENT_LANGUAGE = currLang;
            // The instance is dropped here rather than rebuilt, so the cost of copying the texts
            // falls on the next inst() call, and only if one happens.
            MyTexts.instance = null;
        }
    }

    /// <summary>
    /// Returns the language code, resolving it on first use. Resolution reads the user's language
    /// from MyData and falls back to MyConfig's APP_LANGUAGE when that value is empty or null. The
    /// chosen code is written back to MyData, so the user record and the cache agree. Later calls
    /// return the cached code without touching MyData or MyConfig.
    /// </summary>
    public static string getLang() {
        // Resolution runs only while no code is cached. If setLang() was called first, this block
        // is skipped, and MyData is neither read nor updated here, languageIdx included.
        if (CURRENT_LANGUAGE == null) {
            MyData md = MyData.getMyData();
            // The empty-string test comes first, with the literal as receiver, so a null
            // USR_usr_lang does not throw there; the second test then catches the null.
            if ("".Equals(md.USR_usr_lang) || md.USR_usr_lang == null) {
                // For example, if USR_usr_lang is "" and APP_LANGUAGE is "de", CURRENT_LANGUAGE
                // becomes "de" and the next line stores "de" in USR_usr_lang. If APP_LANGUAGE is
                // itself null, CURRENT_LANGUAGE stays null, and the next getLang() call runs this
                // whole block again.
                CURRENT_LANGUAGE = MyConfig.getMyConfig().APP_LANGUAGE;
                md.USR_usr_lang = CURRENT_LANGUAGE;
            }
            else {
                // A stored user language takes precedence over the configured one, even when it is
                // neither "en" nor "de". Such a code is returned as it stands and later selects
                // the constructor's last branch.
                CURRENT_LANGUAGE = md.USR_usr_lang;
            }
            // Position of the user's language in MyData.TextLanguageArr, found by Array.IndexOf
            // using element equality. A code absent from that array gives -1, which any caller
            // using languageIdx as an index has to allow for. This runs after the fallback
            // assignment, so in the example above it is the index of "de".
            md.languageIdx = System.Array.IndexOf(MyData.TextLanguageArr, md.USR_usr_lang);
        }
        return CURRENT_LANGUAGE;
    }

    /// <summary>
    /// Returns the shared instance, building it from getLang() on the first call or after setLang()
    /// has cleared it. Repeated calls return the same object until the language changes.
    /// </summary>
    public static MyTexts inst() {
        if (instance != null)
            return instance;
        // getLang() runs before construction, so on the very first call it also fills MyData's
        // USR_usr_lang and languageIdx if no language was cached yet.
        instance = new MyTexts(getLang());
        return instance;

    }

}
