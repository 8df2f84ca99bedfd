/*
 * Holds the German interface strings as public instance fields with initial values. A new instance
 * starts with these literals, and since no field is readonly, any holder can overwrite a field
 * later. The field names and their order match the English table in src/MyTextsEn.cs, so a caller
 * can read the same field from either class for either language. Markup in angle brackets uses
 * TextMesh Pro rich-text tags. That markup only shows as formatting when the text component
 * rendering it has rich text turned on. Otherwise the tags appear as literal characters.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Not static, so nothing here is readable until an instance exists. Two instances do not share
/// edits, because each instance gets its own copy of every field reference when it is constructed.
/// </summary>
class MyTextsDe
{
    public string TextAboutUs = "Über uns";
    public string TextLogin = "Einloggen";
    public string TextCancel = "Abbrechen";
    public string TextAnonymous = "Anonymous";
    public string TextLoginForm = "Loginformular";
    public string TextLoginFailed = "Login gescheitert";
    public string TextUser = "User";
    public string TextPassword = "Kennwort";
    public string TextRegisterANewUser = "Einen neuen User registrieren";
    public string TextRegisterForm = "Registrierungsformular";
    public string TextUserNameYouWant = "Dein gewünschter Name";
    public string TextYourEmail = "Deine Email";
    public string TextPreferredLanguage = "Bevorzugte Sprache";
    public string TextLanguage = "Sprache";
    public string TextRepeatPassword = "Kennwort wiederholen";
    public string TextRegister = "Registrieren";
    public string TextCopyExistingPlayData = "Existierende Spieldaten kopieren";
    public string TextMsgNameAlreadyExists = "Der Name existiert schon, wähle einen anderen";
    public string TextMsgPassswordsDoNotMatch = "Kennwörter stimmen nicht überein";
    public string TextMsgPassswordTooEasy = "Kennwort zu einfach";
    public string TextStayLoggedIn = "immer eingeloggt bleiben";
    public string TextBlockedLastTasksCnt = "Anzahl der unwiederholbaren Aufgaben";
    /// <summary>
    /// Ends in a colon and a space so a value can be concatenated straight after it. For example,
    /// appending the level 3 gives "Komplexität: 3". Dropping the trailing space would glue the
    /// number onto the colon.
    /// </summary>
    public string TextComplexity = "Komplexität: ";
    public string TextBack = "Zurück";
    public string TextContinue = "Spiel fortsetzen";
    public string TextCorrect = "Richtig";
    public string TextColors = "Farben";
    public string TextClose = "Schließen";
    public string TextEnd = "ENDE";
    public string TextEndOfGuide = "Ende des Tutorials";
    public string TextErrors = "Fehler: ";
    public string TextErrorCount = "Anzahl Fehler";
    public string TextUndoCount = "Anzahl Rückschritte";
    public string TextMoveCount = "Anzahl Züge";
    /// <summary>
    /// Plain sentence with no markup or placeholders, so it can go into any text component as it
    /// stands.
    /// </summary>
    public string TextErrorWhileSendingMessage = "Beim Sendes der Nachricht ist ein Fehler aufgetreten. Versuch später noch einmal";
    public string TextFeedBack = "Feedback";
    public string TextForTeacher = "Für Lehrer";
    public string TextGameOver = "Spiel-Ende";
    public string TextGameType = "Spiel-Typ";
    public string TextGameComplexity = "Spiel-Komplexität";
    public string TextUsedNumbers = "Verwendete Zahlen";
    public string TextGameRules = "Spielregeln";
    public string TextGoOut = "verlassen";
    public string TextImpossibleToGenerateTask = "Keine Aufgaben kann generiert werden. Versuch, die Komplexität zu verringern";
    public string TextNoTaskGenerated = "Aufgaben nicht generiert";
    public string TextImpossibleToPlay = "Unmöglich fortzusetzen";
    public string TextRegisteredOk = "Registrierung erfolgreich";
    public string TextMessageWasSent = "Deine Nachricht wurde versenden. Vielen Dank";
    public string TextMoveError = "Fehler";
    public string TextMoveNotAllowed = "Zug ist nicht erlaubt";
    public string TextMoveOk = "Zug OK";
    public string TextMoves = "Züge: ";
    public string TextNewGame = "Neues Spiel";
    public string TextTutorial = "Tutorial";
    public string TextOffline = "Du bist offline";
    public string TextPlay = "Spielen";
    public string TextQuit = "Spiel verlassen";
    public string TextMainMenu = "Hauptmenu";
    public string TextSettings = "Einstellungen";
    public string TextSend = "absenden";
    public string TextShowSolution = "Lösung zeigen";
    public string TextStart = "START";
    public string TextTaskTemplate = "Setze <b>@TARGET@</b> in die markerte Zelle";
    public string TextFillMarkedCell = "Fülle die markierte Zelle";
    public string TextUndoNotAllowed = "Rückschritt nicht erlaubt";
    public string TextUndoOk = "Rückschritt OK";
    public string TextUndos = "Rückschritte: ";
    /// <summary>
    /// Padded with a space on each side, unlike the neighbouring labels. Trimming it changes
    /// spacing wherever it is joined to other text.
    /// </summary>
    public string TextUndo = " Ein Rückschritt ";
    public string TextWelcome = "Herzlich Willkommen!";
    public string TextWelcomeToArithmeticConstructor = "Herzlich Willkommen beim Arithmetischen Konstruktor";
    public string TextYouLost = "VERLOREN";
    public string TextYouWon = "GEWONNEN";

    public string TextChooseTypeOfGame = "Wähle Spieltyp aus";
    public string TextGuide = "Tutorial";
    public string TextClassic = "Klassik";
    public string TextFreeTraining = "Freies Training";
    public string TextRandomSeed = "Zufällige Startkonfiguration";
    public string TextTargetCellWithoutValue = "Zielzelle ohne Wert";
    public string TextSeveralTargetCells = "Mehrere Zielzellen";
    public string TextAnyIntegerNumbers = "Beliebige ganze Zahlen";
    public string TextPositiveNumbersOnly = "Nur positive Zahlen";
    public string TextPositiveNumbersAnd0Only = "Nur positive Zahlen und 0";
    /// <summary>
    /// The escape \n forces a line break inside the message, so the second sentence renders on its
    /// own line.
    /// </summary>
    public string TextGameNotImplemented = "Leider wurde dieser Spieltyp noch nicht implementiert.\nWarte auf die nächste Version";

    public string TextNoteUsInFivePointScale = "Bewerte uns in 5-Punktensystem";
    public string TextNoteIt = "bewerten";
    public string TextDontWantToNote = "Ich will nicht bewerten";
    /// <summary>
    /// Six grade words ordered from lowest to highest, so valid indices run from 0 to 5. A
    /// five-point grade of 4 reads index 4, "gut", and 5 reads "sehr gut". Index 0 gives "gar
    /// nichts", which leaves room for a zero grade. Any index below 0 or above 5 throws
    /// IndexOutOfRangeException, and adding or removing an entry shifts which word each grade gets.
    /// </summary>
    public string[] TextTheNoteArr = new string[] { "gar nichts", "ungenügend", "mangelhaft", "befriedigend", "gut", "sehr gut" };
    public string TextThankYouVeryMuchForYourNote = "Vielen Dank für Deine Bewertung";


    /// <summary>
    /// Verbatim multi-paragraph rich text. It opens with a line break right after the quote, so the
    /// rendered block begins with an empty line. Blank lines inside separate the paragraphs. The
    /// link tags carry their targets as link ids. In TextMesh Pro such tags only mark a clickable
    /// region, so opening a target takes separate handling of the link id.
    /// </summary>
    public string TextAboutUsContent = @"
<b><color #ff8080>Alex Example</color></b>, Spielautor. Mathematiker und Musiker, Autor mehrerer wissenschaftlicher und populärwissenschaftlicher Artikel. Seine Artikel wurde in solchen Zeitschriften wie <link=http://www.kvant.info><b>Kvant</b></link>, <link=https://www.elibrary.ru/title_about.asp?id=69687><b>Биомашсистемы (Biomaschinensysteme)</b></link>, im Portal <link=https://www.popmech.ru/><b>Populäre Machanik</b></link> und anderen veröffentlicht. Erfinder von logischen Spielen und Koptzerbrechern, Lehrer von <link=https://numberclub.example><b>Numberclub</b></link>

<b><color #ff8080>Sam Sample</color></b>, Entwickler des Spiels. IT-Spezialist, Mathematiker. Schwerpunkte: Datenbanken, Java-Anwendungen, Komputerspiele. Kontakt: <i>sam.sample@mail.example</i>

<link=https://numberclub.example><b><color #ff8080>Numberclub</color></b></link> – ist eine Gemeinschaft von Mathematikern und Kinderpsychologen, die sich die Aufgabe stellen und erfolgreich lösen, die mathematische Bildung von Kindern zu verbessern. Wir wissen aus erster Hand, auf was für Schwierigkeiten Schulkinder früher oder später stoßen. Wir sehen die Lösung des Problems in der Übersetzung vieler komplexer und oft routinemäßiger Themen in das kreative Format des Spiels.
";

    /// <summary>
    /// Nine separate fields for levels 0 to 8 rather than an array. Choosing a label from a numeric
    /// level therefore needs an explicit mapping from each number to its field.
    /// </summary>
    public string TextComplexityLevel0 = "am einfachsten";
    public string TextComplexityLevel1 = "sehr einfach";
    public string TextComplexityLevel2 = "einfach";
    public string TextComplexityLevel3 = "mittel";
    public string TextComplexityLevel4 = "etwas komplex";
    public string TextComplexityLevel5 = "ziemlich komplex";
    public string TextComplexityLevel6 = "komplex";
    public string TextComplexityLevel7 = "sehr komplex";
    public string TextComplexityLevel8 = "am komplexesten";

    /// <summary>
    /// Two German negations for words of different grammatical gender, "keine" and "keinen". The
    /// suffix in the field name picks the form that agrees with the word it qualifies.
    /// </summary>
    public string TextNoOne_f = "keine";
    public string TextNoOne_m = "keinen";
    public string TextUnlimited = "unbegrenzt";

    /// <summary>
    /// Labels for the colour settings, one per cell or panel state.
    /// </summary>
    public string TextBackgroundColor = "Hintergrundfarbe";
    public string TextHighPanelColor = "Farbe des oberen Panels";
    public string TextFreeCellColor = "Farbe der freien Zelle";
    public string TextTargetCellColor = "Farbe der Zielzelle";
    public string TextConflictCellColor = "Farbe der Konfliktzelle";
    public string TextOccupiedCellColor = "Farbe der besetzen Zelle";
    public string TextSeedCellColor = "Farbe der Startkonfiguration";
    public string TextChooseCellColor = "Farbe der auszuwählenden Zelle";
    public string TextDraggingCellColor = "Farbe der rübergezogenen Zelle";

    public string TextYourNotesWishesToTheGame = "Deine Anmerkungen, Wünsche zum Spiel...";
    public string TextScore = "Punkte";

    /// <summary>
    /// Uses an explicit carriage return and line feed to break after the dash. The inner quotes are
    /// escaped so that the word in quotation marks keeps them when displayed.
    /// </summary>
    public string TextThisIsAPlayField = "Das ist das Spielfeld - \r\n\"unendliches\" rechteckiges Gitter.";
    public string TextThisIsAStartConfigurationOrSeed = "Das ist die Startkonfiguration.";
    public string TextThereAreVariousSeeds = "Es kann verschiedene Startkonfigurationen geben!";
    /// <summary>
    /// Verbatim string, so its line breaks come from the source file itself. These therefore follow
    /// the file's own line endings rather than an escape sequence.
    /// </summary>
    public string TextGuideTask1 = @"Aufgabe 1:
Setzen die Zahl -5 in die grüne Zelle,
und die Zahl 4 - in die blaue";
    public string TextYouCanAddNewNumbersToTheField = "Du kannst neue Zahlen in das Feld setzen.";
    public string TextToDoThatYouHaveToDragThemFromHere = "Dafür musst Du sie von hier hinüberziehen";
    public string TextTheseAreNegativeNumbers = "Und das sind negative Zahlen";
    public string TextIfYouNeedOtherNumberMoveTheStripe = "Wenn Du andere Zahlen brauchst,bewege diesen Streifen links und rechts";
    public string TextIMPORTANT = "WICHTIG";
    /// <summary>
    /// Underline tags highlight the two key terms. The verbatim literal keeps the line break before
    /// the sentence that ends in a colon.
    /// </summary>
    public string TextThreNumberOnTheRowBuildATripleEtc = @"Nebeneinander stehende Zahlen bilden <u>ein Tripel</u>, wenn die durch die <u>Addition</u> verbunden sind.
Zahlen kann man in folgenden Richtungen addieren:";
    public string TextTheseAreTriples = "Das sind die Tripel";
    public string TextAnTheseOnesAreNot = "Und das sind keine";
    public string TextGuideTask2 = "Aufgabe 2: Füge eine Zahl in die gründe Zelle, so dass ein Tripel entsteht";
    /// <summary>
    /// Leading spaces on the continuation lines are part of the string because the literal is
    /// verbatim. Reindenting this source changes the rendered indentation.
    /// </summary>
    public string TextGuideTask3 = @"<b>Aufgabe 3:</b> Mache aufeinanderfolgende Züge, in dem Du die grünen Zellen füllst.
   Vergiß dabei nicht,
   in welchen Richtungen
   Zahlen addiert werden sollen";
    public string TextNumbersAreToSetInOrderToBuildNewTriples = "Zahlen dürfen auf das Feld so gesetzten werden, damit ein neues Tripel jedes mal gebildet wird.";
    public string TextThisIsImportant = "<u>Das ist wichtig!</u>";
    public string TextNoSettingAllowedIfNoNewTriple = "Du darfst keine Zelle füllen, wenn kein neues Tripel dabei entsteht";
    public string TextNoSettingAllowedIfConflict = "Es ist nicht erlaubt, eine Zelle zu füllen, wenn eine falsches Tripel in irgendeiner Richtung entsteht";

    /// <summary>
    /// Bold tags set off the heading phrase before the colon. The rest of the sentence renders
    /// plain.
    /// </summary>
    public string TextGoalOfTheGame = "<b>Ziel des Spiels</b>: finde eine Zahlkette, die sich mit der angegenen Zahl in der angegebenen Zelle endet";
    public string TextExampleSet8InGreenCell = "<b>Zum Beispiel:</b> Setzte die Zahl 8 in die gründe Zelle";
    public string TextSolutionColumn = "<b>Die Lösung:</b>";

    /// <summary>
    /// Close in meaning to the two message fields further up but kept as separate fields. Changing
    /// one wording does not change the others.
    /// </summary>
    public string TextPasswordsNotIdentic = "Passwörter stimmen nicht überein";
    public string TextPasswordTooEasy = "Passwort zu simple";
    public string TextEmailAlreadyRegistered = "Email wurde bereits registriert";
    public string TextUserNameAlreadyRegistered = "Username wurde bereits registriert";

    public string TextForward = "Weiter";
    /// <summary>
    /// Same text as TextBack but a separate field, so the two labels can be changed independently.
    /// </summary>
    public string TextBackward = "Zurück";
    public string TextYouCompletedTheInitialTrainingCourse = "Du hast den Startkurs absolviert";
    public string TextClickUpperRightCornerForChooseAndStartAGame = "Drücke den Button in der rechten oberen Ecke, um ein Spiel auszuwählen und zu beginnen";
    public string TextThanksForPlaying = "Vielen Dank fürs Spielen";
}
