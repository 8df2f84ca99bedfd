/*
 * Holds the English interface strings, using the same field names in the same order as the German
 * table. Code can therefore read the same field from whichever class matches the chosen language.
 * Every field is a public, writable instance field filled from its initializer when an instance is
 * created. Edits to one instance do not reach other instances. Angle-bracket markup is TextMesh
 * Pro rich text and renders as formatting only where rich text is enabled on the displaying
 * component.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Must be instantiated before any text can be read, since none of the fields are static.
/// </summary>
class MyTextsEn
{
    public string TextAboutUs = "About us";
    public string TextLogin = "Login";
    public string TextCancel = "Cancel";
    public string TextAnonymous = "Anonymous";
    public string TextLoginForm = "Login Form";
    public string TextLoginFailed = "Login failed";
    public string TextUser = "User";
    public string TextPassword = "Password";
    public string TextRegisterANewUser = "Register a new user";
    public string TextRegisterForm = "Register Form";
    public string TextUserNameYouWant = "User name you want";
    public string TextYourEmail = "Your email";
    public string TextPreferredLanguage = "Preferred language";
    public string TextLanguage = "Language";
    public string TextRepeatPassword = "Repeat password";
    public string TextRegister = "Register";
    public string TextCopyExistingPlayData = "Copy existing play data";
    public string TextMsgNameAlreadyExists = "This name already exists, choose another one";
    public string TextMsgPassswordsDoNotMatch = "Passwords do not match";
    public string TextMsgPassswordTooEasy = "Password is too easy";
    public string TextStayLoggedIn = "Stay logged in permanently";
    public string TextBlockedLastTasksCnt = "Count of last blocked tasks";
    /// <summary>
    /// Starts lowercase and ends with a colon and space, ready for a value to follow. Appending 5
    /// yields "complexity: 5".
    /// </summary>
    public string TextComplexity = "complexity: ";
    public string TextBack = "Back";
    public string TextContinue = "Continue";
    public string TextCorrect = "Correct";
    public string TextColors = "Colors";
    public string TextClose = "Close";
    public string TextEnd = "End";
    public string TextEndOfGuide = "End of Tutorial";
    /// <summary>
    /// Trailing space lets a count follow directly. Appending 2 gives "Mistakes: 2".
    /// </summary>
    public string TextErrors = "Mistakes: ";
    public string TextErrorCount = "Count of Mistakes";
    public string TextUndoCount = "Count of Undoes";
    public string TextMoveCount = "Count of Moves";
    public string TextErrorWhileSendingMessage = "An error occured when sending the message. Try later";
    public string TextFeedBack = "Feedback";
    public string TextForTeacher = "For teacher";
    public string TextGameOver = "End of game";
    public string TextGameType = "Game Type";
    public string TextGameComplexity = "Game Complexity";
    public string TextUsedNumbers = "Used Numbers";
    public string TextGameRules = "Game Rules";
    public string TextGoOut = "Get out";
    /// <summary>
    /// Suggests two remedies, where the German counterpart names only lowering complexity. Each
    /// language's text can differ in detail without affecting the field it is read through.
    /// </summary>
    public string TextImpossibleToGenerateTask = "Failed to create a task. Try to reduce complexity or increase move count";
    public string TextNoTaskGenerated = "Task is not created";
    public string TextImpossibleToPlay = "Failed to continue the game";
    public string TextRegisteredOk = "Registration successful";
    public string TextMessageWasSent = "Your message has been sent. Thank you very much!";
    public string TextMoveError = "Error";
    public string TextMoveNotAllowed = "Move invalid";
    public string TextMoveOk = "move ОК";
    public string TextMoves = "moves: ";
    /// <summary>
    /// Surrounded by spaces, as TextTutorial is too. The padding becomes part of whatever label or
    /// button shows it.
    /// </summary>
    public string TextNewGame = " New Game ";
    public string TextTutorial = " Tutorial ";
    public string TextOffline = "You are offline";
    public string TextPlay = "Play";
    public string TextQuit = "Quit";
    public string TextMainMenu = "Main Menu";
    public string TextSettings = "Settings";
    public string TextSend = "Send";
    public string TextShowSolution = "Show solution";
    public string TextStart = "START";
    public string TextTaskTemplate = "Set <b>@TARGET@</b> into the marked cell";
    public string TextFillMarkedCell = "Fill the marked cell";
    public string TextUndoNotAllowed = "Undo not allowed";
    public string TextUndoOk = "Undo ОК";
    public string TextUndos = "undoes: ";
    /// <summary>
    /// Unpadded here, while the German counterpart carries a space on both sides. Layouts that rely
    /// on that spacing differ between the two languages.
    /// </summary>
    public string TextUndo = "Undo";
    public string TextWelcome = "Welcome!";
    public string TextWelcomeToArithmeticConstructor = "Welcome to the Arithmetic Constructor";
    public string TextYouLost = "YOU LOST";
    public string TextYouWon = "YOU WON";

    public string TextChooseTypeOfGame = "Choose a Game Type";
    public string TextGuide = "Tutorial";
    public string TextClassic = "Classics";
    public string TextFreeTraining = "Free Training";
    public string TextRandomSeed = "Random Seed";
    public string TextTargetCellWithoutValue = "Target Cell without Value";
    public string TextSeveralTargetCells = "Several target cells";
    public string TextAnyIntegerNumbers = "Any integer numbers";
    public string TextPositiveNumbersOnly = "Positive numbers only";
    public string TextPositiveNumbersAnd0Only = "Positive numbers and 0 only";
    /// <summary>
    /// A \n escape splits the message into two rendered lines.
    /// </summary>
    public string TextGameNotImplemented = "Unfortunately, this type of game has not been implemented yet.\nWait for the next version";

    public string TextNoteUsInFivePointScale = "Grade us in the 5-points system";
    public string TextNoteIt = "Grade";
    public string TextDontWantToNote = "I don't want to grade you";
    /// <summary>
    /// Six grades from lowest to highest, indexed 0 to 5. A grade of 3 reads "satisfying", and 5
    /// reads "excellent". Indices outside 0 to 5 throw IndexOutOfRangeException. The array length
    /// has to stay in step with the German one so that the same index works in both languages.
    /// </summary>
    public string[] TextTheNoteArr = new string[] { "nothing at all", "faulty", "insufficient", "satisfying", "good", "excellent" };
    public string TextThankYouVeryMuchForYourNote = "Thank you very much for your note";


    /// <summary>
    /// Verbatim rich-text block with one blank line between paragraphs and a leading line break
    /// after the opening quote. Its link tags store targets as link ids, which TextMesh Pro exposes
    /// for hit testing but does not open by itself.
    /// </summary>
    public string TextAboutUsContent = @"
<b><color #ff8080>Alex Example</color></b>, game author. Mathematician and musician, author of a number of scientific and popular science articles (published in the journal <link=http://www.kvant.info><b>Quant</b></link>, the collection <link=https://www.elibrary.ru/title_about.asp?id=69687><b>Bio-machine Systems</b></link>, the portal <link=https://www.popmech.ru/><b>Popular mechanics</b></link>, etc.). Inventor of logic games and puzzles, Numberclub teacher.

<b><color #ff8080>Sam Sample</color></b>, game developer. IT-specialist, mathematician. He is specialized in databases, Java applications and computer games. More details you find in the Website of his company <link=https://devstudio.example><b>devstudio.example</b></link>. Contact: <i>sam.sample@mail.example</i>

<link=https://numberclub.example><b><color #ff8080>Numberclub</color></b></link> – is a community of mathematicians and child psychologists who set and successfully solve the task of improving child mathematical education. We know from our own experience what difficulties in learning mathematics sooner or later schoolchildren willbe faced with. We see the solution to this problem in the translation of many complex and often boring topics in the game, creative format.
";

    /// <summary>
    /// Labels for complexity levels 0 through 8 as nine distinct fields, running from simplest to
    /// most complicated.
    /// </summary>
    public string TextComplexityLevel0 = "the most simple";
    public string TextComplexityLevel1 = "very simple";
    public string TextComplexityLevel2 = "simple";
    public string TextComplexityLevel3 = "average";
    public string TextComplexityLevel4 = "a bit complicated";
    public string TextComplexityLevel5 = "quite complicated";
    public string TextComplexityLevel6 = "complicated";
    public string TextComplexityLevel7 = "very complicated";
    public string TextComplexityLevel8 = "the most complicated";

    /// <summary>
    /// Both variants hold the same word, since English does not inflect this negation by gender.
    /// Callers choosing between the two suffixes still get a valid value.
    /// </summary>
    public string TextNoOne_f = "none";
    public string TextNoOne_m = "none";
    public string TextUnlimited = "unlimited";

    public string TextBackgroundColor = "Background Color";
    public string TextHighPanelColor = "Upper panel color";
    public string TextFreeCellColor = "Fee cell color";
    public string TextTargetCellColor = "Target cell color";
    public string TextConflictCellColor = "Conflict cell color";
    public string TextOccupiedCellColor = "Occupied cell color";
    public string TextSeedCellColor = "Seed cell color";
    public string TextChooseCellColor = "Choosen cell color";
    public string TextDraggingCellColor = "Dragged cell color";

    public string TextYourNotesWishesToTheGame = "Your notices, wishes about the game...";
    public string TextScore = "Score";

    /// <summary>
    /// Explicit carriage return and line feed break the line after the dash. Escaped quotes keep
    /// the quotation marks around "endless".
    /// </summary>
    public string TextThisIsAPlayField = "This is a game field - \r\nan \"endless\" rectangle grid";
    public string TextThisIsAStartConfigurationOrSeed = "This is a start configuration - \r\nthe seed.";
    public string TextThereAreVariousSeeds = "There can be various seeds!";
    /// <summary>
    /// Verbatim, three lines. The line breaks come from the source file's own line endings.
    /// </summary>
    public string TextGuideTask1 = @"Task 1:
Pull the number -5 into the green cell,
and the number 4 into the blue one";
    public string TextYouCanAddNewNumbersToTheField = "You can add new number into the field.";
    public string TextToDoThatYouHaveToDragThemFromHere = "To do it, just drag them from here";
    public string TextTheseAreNegativeNumbers = "And these are negativ numbers";
    public string TextIfYouNeedOtherNumberMoveTheStripe = "If you need other number, move this stripe to the right and left";
    public string TextIMPORTANT = "IT'S IMPORTANT";
    /// <summary>
    /// The final line lists the four addition directions verbatim. The underline tags mark the
    /// defined term and the operation.
    /// </summary>
    public string TextThreNumberOnTheRowBuildATripleEtc = @"Numbers, standing next to each other, build a <u>triple</u>, if they are bound by the addition operation.
You can add the number in the following directions:
left->right, left-bottom->right-top, bottom->top, right-bottom->left-top";
    public string TextTheseAreTriples = "These are triples";
    public string TextAnTheseOnesAreNot = "And these are no ones";
    public string TextGuideTask2 = "Task 2: Insert a number into the green cell, in order to create a valid triple";
    /// <summary>
    /// Continuation lines keep their leading spaces because the literal is verbatim. Editing the
    /// indentation here changes what is displayed.
    /// </summary>
    public string TextGuideTask3 = @"<b>Task 3:</b> Make several moves, by inserting correct numbers into the green cells.
   Do not forget, in what
   direction you have
   to add numbers";
    public string TextNumbersAreToSetInOrderToBuildNewTriples = "You have to set numbers on the field, in order to create at least one new triple each time.";
    public string TextThisIsImportant = "<u>This is important!</u>";
    public string TextNoSettingAllowedIfNoNewTriple = "Yor are not allowed to set a new number on the play field, if no new triple is created";
    public string TextNoSettingAllowedIfConflict = "You are not allowed to set a number, if at least in one direction an incorrect triple where crated";

    /// <summary>
    /// Bold tags cover the heading before the colon, matching the German layout of this field.
    /// </summary>
    public string TextGoalOfTheGame = "<b>The Game Goal</b>: find the chain of numbers, that end up in the given target number in the given cell";
    public string TextExampleSet8InGreenCell = "<b>For example:</b> Insert 8 into the green cell";
    public string TextSolutionColumn = "<b>Solution:</b>";

    /// <summary>
    /// Separate from the message field with similar meaning near the top of the class. Each can be
    /// worded on its own.
    /// </summary>
    public string TextPasswordsNotIdentic = "Passwords are not identic";
    public string TextPasswordTooEasy = "Password is too easy";
    public string TextEmailAlreadyRegistered = "Email is alredy registered";
    public string TextUserNameAlreadyRegistered = "Username is already registered";

    /// <summary>
    /// Navigation pair. TextBack is a distinct field, even though it sits close in meaning to
    /// TextBackward.
    /// </summary>
    public string TextForward = "Forwards";
    public string TextBackward = "Backwards";
    public string TextYouCompletedTheInitialTrainingCourse = "You have completed the initial training course";
    /// <summary>
    /// Verbatim with a line break after the comma and a leading space on the second line. Both
    /// become part of the displayed text.
    /// </summary>
    public string TextClickUpperRightCornerForChooseAndStartAGame = @"Click the button in the upper right corner,
 to choose and start the game";
    public string TextThanksForPlaying = "Thank you for playing";
}
