/// <summary>
/// Russian interface strings, one public field per text. Rich-text tags such as &lt;b&gt;,
/// &lt;u&gt; and &lt;color&gt; are kept for TextMeshPro; \r\n and \n force line breaks.
/// </summary>
class MyTextsRu
{
  public string TextAboutUs = "О нас";
  public string TextLogin = "Войти с именем";
  public string TextCancel = "Отмена";
  public string TextAnonymous = "Анонимно";
  public string TextLoginForm = "Форма входа";
  public string TextLoginFailed = "Ошибка входа";
  public string TextUser = "Имя пользователя";
  public string TextPassword = "Пароль";
  public string TextRegisterANewUser = "Зарегистрировать нового пользователя";
  public string TextRegisterForm = "Форма регистрации";
  public string TextUserNameYouWant = "Желаемое имя пользователя";
  public string TextYourEmail = "Адрес электронной  почты";
  public string TextPreferredLanguage = "Предпочитаемый язык";
  public string TextLanguage = "Язык";
  public string TextRepeatPassword = "Повторить пароль";
  public string TextRegister = "Зарегистрироваться";
  public string TextCopyExistingPlayData = "Скопировать Ваши игровые данные";
  public string TextMsgNameAlreadyExists = "Это имя уже зарегистрированно, выберите другое";
  public string TextMsgPassswordsDoNotMatch = "Пароли не совпадают";
  public string TextMsgPassswordTooEasy = "Пароль слишком простой";
  public string TextStayLoggedIn = "Оставаться постоянно залогининым";
  public string TextBlockedLastTasksCnt = "Число блокированных последних задач";
  /// <summary>
  /// The trailing space lets a number be appended directly, e.g. "сложность: " + 3.
  /// </summary>
  public string TextComplexity = "сложность: ";
  public string TextBack = "Обратно";
  public string TextContinue = "Продолжить игру";
  public string TextCorrect = "Правильно";
  public string TextColors = "Цвета";
  public string TextClose = "Закрыть";
  public string TextEnd = "Конец";
  public string TextEndOfGuide = "Конец проводника";
  /// <summary>
  /// The trailing space separates the label from an appended count.
  /// </summary>
  public string TextErrors = "Ошибки: ";
  public string TextErrorCount = "Число ошибок";
  public string TextUndoCount = "Число отмен";
  public string TextMoveCount = "Число ходов";
  public string TextErrorWhileSendingMessage = "Ошибка при отправлении сообщения. Попробуйте позже";
  public string TextFeedBack = "Обратная связь";
  public string TextForTeacher = "Для учителя";
  public string TextGameOver = "Конец игры";
  public string TextGameType = "Тип игры";
  public string TextGameComplexity = "Сложность игры";
  public string TextUsedNumbers = "Используемые числа";
  public string TextGameRules = "Правила игры";
  public string TextGoOut = "Выйти";
  public string TextImpossibleToGenerateTask = "Не могу создать задачу. Попробуйте уменьшить сложность или увеличить количество ходов";
  public string TextNoTaskGenerated = "Задача не создана";
  public string TextImpossibleToPlay = "Невозможно продолжать игру";
  public string TextRegisteredOk = "Регистрация прошла успешно";
  public string TextMessageWasSent = "Ваше сообщение отправлено. Спасибо большое!";
  public string TextMoveError = "ошибка";
  public string TextMoveNotAllowed = "ход запрещён";
  public string TextMoveOk = "ход ОК";
  /// <summary>
  /// The trailing space separates the label from an appended count.
  /// </summary>
  public string TextMoves = "ходы: ";
  public string TextNewGame = "Новая игра";
  public string TextTutorial = "Туториал";
  public string TextOffline = "Вы находитесь в режиме оффлайн";
  public string TextPlay = "Играть";
  public string TextQuit = "Закончить";
  public string TextMainMenu = "Главное Меню";
  public string TextSettings = "Настройки";
  public string TextSend = "Отправить";
  public string TextShowSolution = "Показать решение";
  public string TextStart = "СТАРТ";
  public string TextTaskTemplate = "Поставьте <b>@TARGET@</b> в отмеченную клетку";
  public string TextFillMarkedCell = "Заполните отмеченную клетку";
  public string TextUndoNotAllowed = "Отмена запрещена";
  public string TextUndoOk = "Отмена ОК";
  /// <summary>
  /// The trailing space separates the label from an appended count.
  /// </summary>
  public string TextUndos = "отмены: ";
  public string TextUndo = "Отмена";
  public string TextWelcome = "Добро пожаловать!";
  public string TextWelcomeToArithmeticConstructor = "Добро пожаловать в Арифметический Конструктор";
  public string TextYouLost = "ВЫ ПРОИГРАЛИ";
  public string TextYouWon = "ВЫ ВЫИГРАЛИ";
  public string TextChooseTypeOfGame = "Выбери тип игры";
  public string TextGuide = "Проводник";
  public string TextClassic = "Классика";
  public string TextFreeTraining = "Свободный тренинг";
  public string TextRandomSeed = "Случайная затравка";
  public string TextTargetCellWithoutValue = "Целевая клетка без значения";
  public string TextSeveralTargetCells = "Несколько целевых клеток";
  public string TextAnyIntegerNumbers = "Любые целые числа";
  public string TextPositiveNumbersOnly = "Только положительные числа";
  public string TextPositiveNumbersAnd0Only = "Только положительные числа и 0";
  public string TextGameNotImplemented = "К сожалению, этот тип игры ещё не реализован.\nПодожди следующей версии";
  public string TextNoteUsInFivePointScale = "Поставьте нам оценку по 5-бальной шкале";
  public string TextNoteIt = "Поставить оценку";
  public string TextDontWantToNote = "Не хочу ставить оценку";
  /// <summary>
  /// Six entries, index 0 to 5: index 0 means no mark, and 1 to 5 follow the 5-point scale.
  /// Changing the count breaks that index mapping.
  /// </summary>
  public string[] TextTheNoteArr = { "совсем ничего", "очень плохо", "неудовлетворительно", "удовлетворительно", "хорошо", "отлично" };
  public string TextThankYouVeryMuchForYourNote = "Спасибо большое за Вашу оценку";
  /// <summary>
  /// A verbatim multi-line string: its leading and trailing newlines are part of the text. Inside
  /// it, quotes would need to be doubled.
  /// </summary>
  public string TextAboutUsContent = @"
<b><color #ff8080>Иван Петров</color></b>, автор игры. Математик и музыкант, автор ряда научных и научно-популярных статей (публиковался в журнале <link=http://www.kvant.info><b>Квант</b></link>, сборнике  <link=https://www.elibrary.ru/title_about.asp?id=69687><b>Биомашсистемы</b></link>, портале <link=https://www.popmech.ru/><b>Популярная механика</b></link> и др.). Изобретатель логических игр и головоломок, преподаватель Числограда.

<b><color #ff8080>Пётр Сидоров</color></b>, разработчик игры. IT-специалист, математик. Специализируется в области баз данных, Java-приложениях и компьютерных играх. Контакт: <i>developer@studio.example</i>

<link=https://numbertown.example><b><color #ff8080>Числоград</color></b></link> – сообщество педагогов математики и детских психологов, которые ставят и успешно решают задачу по улучшению детского математического образования. Мы на собственном опыте знаем, какие сложности в изучении математики рано или поздно возникают у школьников. Решение проблемы мы видим в переводе многих сложных, а зачастую и рутинных тем в игровой, креативный формат.
";
  /// <summary>
  /// Nine complexity levels, 0 to 8, from easiest to hardest. They are kept as separate fields, so
  /// a new level needs a new field.
  /// </summary>
  public string TextComplexityLevel0 = "самый простой";
  public string TextComplexityLevel1 = "очень простой";
  public string TextComplexityLevel2 = "простой";
  public string TextComplexityLevel3 = "средний";
  public string TextComplexityLevel4 = "немного сложный";
  public string TextComplexityLevel5 = "довольно сложный";
  public string TextComplexityLevel6 = "сложный";
  public string TextComplexityLevel7 = "очень сложный";
  public string TextComplexityLevel8 = "самый сложный";
  /// <summary>
  /// Feminine (_f) and masculine (_m) forms of "none", to agree with the noun they qualify.
  /// </summary>
  public string TextNoOne_f = "ни одной";
  public string TextNoOne_m = "ни одного";
  public string TextUnlimited = "неограниченно";
  public string TextBackgroundColor = "Цвет фона";
  public string TextHighPanelColor = "Цвет верхней панели";
  public string TextFreeCellColor = "Цвет свободной клетки";
  public string TextTargetCellColor = "Цвет целевой клетки";
  public string TextConflictCellColor = "Цвет конфликтной клетки";
  public string TextOccupiedCellColor = "Цвет занятой клетки";
  public string TextSeedCellColor = "Цвет клетки затравки";
  public string TextChooseCellColor = "Цвет выбираемой клетки";
  public string TextDraggingCellColor = "Цвет перетягиваемой клетки";
  public string TextYourNotesWishesToTheGame = "Ваши замечиния, пожелания по игре...";
  public string TextScore = "Очки";
  /// <summary>
  /// The escaped quotes mark "бесконечная" as figurative in the displayed text.
  /// </summary>
  public string TextThisIsAPlayField = "Это игровое поле - \r\n\"бесконечная\" прямоугольная решётка";
  public string TextThisIsAStartConfigurationOrSeed = "Это начальная конфигурация - \r\nзатравка.";
  public string TextThereAreVariousSeeds = "Затравки могут быть разными!";
  public string TextGuideTask1 = "Задание 1:\r\nДобавь число -5 в зелёную клетку,\r\nа число 4 - в голубую";
  public string TextYouCanAddNewNumbersToTheField = "На поле можно добавить новые числа.";
  public string TextToDoThatYouHaveToDragThemFromHere = "Для этого нужно их перетащить отсюда";
  public string TextTheseAreNegativeNumbers = "А это отрицательтые числа";
  public string TextIfYouNeedOtherNumberMoveTheStripe = "Если тебе нужны другие числа, подвигай эту полоску вправо-влево";
  public string TextIMPORTANT = "ВАЖНО";
  public string TextThreNumberOnTheRowBuildATripleEtc = "Стоящие рядом числа образуют <u>тройку</u>, если они связаны операцией <u>сложения</u>.\r\nЧисла можно складывать в таких направлениях:";
  public string TextTheseAreTriples = "Это тройки";
  public string TextAnTheseOnesAreNot = "А это - нет";
  public string TextGuideTask2 = "Задание 2: Вставь число в зелёную клетку так, что бы получилась тройка";
  public string TextGuideTask3 = "<b>Задание 3:</b> Сделай несколько ходов, выставляя числа в зелёные клетки.\r\n   Не забывай о том, в каких \r\n   направлениях нужно \r\n   складывать числа";
  public string TextNumbersAreToSetInOrderToBuildNewTriples = "Числа нужно выставлять на поле так, чтобы каждый раз образовывалась хотя бы одна новая тройка.";
  public string TextThisIsImportant = "<u>Это важно!</u>";
  public string TextNoSettingAllowedIfNoNewTriple = "Нельзя выставить число, если при этом не образуется ни одной тройки";
  public string TextNoSettingAllowedIfConflict = "Нельзя ставить число, если при этом хотя бы по одному направлению получается неправильное равенство";
  public string TextGoalOfTheGame = "<b>Цель игры</b>: найти цепочку чиcел, которая заканчивается заданным числом в заданной клетке";
  public string TextExampleSet8InGreenCell = "<b>Например:</b> Вставить число 8 в зелёную клетку";
  public string TextSolutionColumn = "<b>Решение:</b>";
  public string TextPasswordsNotIdentic = "Пароли не одинаковы";
  public string TextPasswordTooEasy = "Пароль слишком прост";
  public string TextEmailAlreadyRegistered = "Такая эл. почта уже зарегистрирована";
  public string TextUserNameAlreadyRegistered = "Такое имя пользователя уже зарегистрировано";
  public string TextForward = "Дальше";
  public string TextBackward = "Назад";
  public string TextYouCompletedTheInitialTrainingCourse = "Вы закончили начальный курс обучения";
  public string TextClickUpperRightCornerForChooseAndStartAGame = "Нажмите кнопку в правом верхнем углу,\r\n чтобы выбрать и начать игру";
  public string TextThanksForPlaying = "Большое спасибо за игру";
}
