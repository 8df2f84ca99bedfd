/*
 * Builds each scene from code. Setup makes Build Runtime's scene builder and registers the prefabs
 * the scripts load by path. Build then picks a builder by the scene's name. Each builder creates
 * GameObjects, adds scripts and Unity components, and assigns the scripts' public fields to the
 * objects they use, so a scene holds only the wiring these methods set. Small helpers build on
 * each other: go makes a plain object, ui an anchored rect, and tmp, text, image, button, input
 * and dropdown add components on top. Order matters where one step reads objects another made, as
 * with the game's menu and info panels.
 */
using System.Collections.Generic;
using Assets.Scripts.UserManagement;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What Unity's scene files would hold: for each scene the objects the scripts reach, wired as their
/// fields say, and the prefabs the scripts load by path.
/// </summary>
public static class Scenes
{
    public static void Setup()
    {
        // Build becomes Runtime's scene builder; the prefabs are registered once, here, and not
        // per scene.
        Runtime.SceneBuilder = Build;
        registerPrefabs();
    }

    public static void Build(string name)
    {
        // Names are matched exactly; EndScreen builds no objects, and an unknown name only logs a
        // line.
        switch (name)
        {
            case "ArithmeticConstructor":
                buildArithmeticConstructor();
                break;
            case "Settings":
                buildSettings();
                break;
            case "Tilemap":
                buildTilemap();
                break;
            case "TextProbe":
                buildTextProbe();
                break;
            case "EndScreen":
                break;
            default:
                Debug.Log("no scene " + name);
                break;
        }
    }

    // ---------- helpers ----------

    private static GameObject go(string name, GameObject parent = null)
    {
        // SetParent with false keeps local coordinates, so a child starts at its parent's origin.
        GameObject g = new GameObject(name);
        if (parent != null)
            g.transform.SetParent(parent.transform, false);
        return g;
    }

    /// <summary>
    /// A UI object filling the part x0..x1, y0..y1 of its parent.
    /// </summary>
    private static GameObject ui(string name, GameObject parent, float x0, float y0, float x1, float y1, bool active = true)
    {
        // Anchors are fractions of the parent's rect and the offsets are zeroed, so the rect is
        // exactly that part: 0, 0.88, 1, 1 is the full width of the top 12%.
        GameObject g = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            g.transform.SetParent(parent.transform, false);
        RectTransform rt = (RectTransform)g.transform;
        rt.anchorMin = new Vector2(x0, y0);
        rt.anchorMax = new Vector2(x1, y1);
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;
        // Objects built inactive stay hidden, yet Commands.find still reaches them by name,
        // preferring active ones.
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// A menu element of a fixed height that MenuContainer stacks.
    /// </summary>
    private static GameObject element(string name, GameObject parent, float height)
    {
        // Anchors span the full width but have zero height, so sizeDelta's y alone makes the
        // element that many units tall, centred on the parent's bottom edge.
        GameObject g = ui(name, parent, 0, 0, 1, 0);
        ((RectTransform)g.transform).sizeDelta = new Vector2(0, height);
        return g;
    }

    private static GameObject tmp(string name, GameObject parent, float x0, float y0, float x1, float y1, string text = "", bool active = true)
    {
        GameObject g = ui(name, parent, x0, y0, x1, y1, active);
        // Adds TextMeshProUGUI, where text adds a legacy Text; show prints both as 'text'.
        g.AddComponent<TextMeshProUGUI>().text = text;
        return g;
    }

    private static GameObject text(string name, GameObject parent, float x0, float y0, float x1, float y1, string t = "")
    {
        GameObject g = ui(name, parent, x0, y0, x1, y1);
        g.AddComponent<Text>().text = t;
        return g;
    }

    private static GameObject image(string name, GameObject parent, float x0, float y0, float x1, float y1, bool active = true)
    {
        GameObject g = ui(name, parent, x0, y0, x1, y1, active);
        g.AddComponent<Image>();
        return g;
    }

    /// <summary>
    /// A button with an image and a TextMesh Pro label named after its MyTexts key.
    /// </summary>
    private static GameObject button(string name, GameObject parent, string labelName, float x0 = 0, float y0 = 0, float x1 = 1, float y1 = 1)
    {
        // The label is the button's first and only child; the guide, status and note panel code
        // reach it with GetChild(0).
        GameObject g = image(name, parent, x0, y0, x1, y1);
        g.AddComponent<Button>();
        tmp(labelName, g, 0, 0, 1, 1);
        return g;
    }

    private static GameObject menuButton(string name, GameObject parent, string labelName)
    {
        // Built the same way as button, but as a 40-high element for menu lists.
        GameObject g = element(name, parent, 40);
        g.AddComponent<Image>();
        g.AddComponent<Button>();
        tmp(labelName, g, 0, 0, 1, 1);
        return g;
    }

    private static GameObject input(string name, GameObject parent, float x0, float y0, float x1, float y1)
    {
        // An input field sits on an image; show prints it as 'input' and never as an image.
        GameObject g = image(name, parent, x0, y0, x1, y1);
        g.AddComponent<TMP_InputField>();
        return g;
    }

    private static TMP_Dropdown dropdown(string name, GameObject parent, float x0, float y0, float x1, float y1)
    {
        GameObject g = image(name, parent, x0, y0, x1, y1);
        TMP_Dropdown dd = g.AddComponent<TMP_Dropdown>();
        // The caption is a child named Caption that shows the current choice.
        dd.captionText = tmp("Caption", g, 0, 0, 1, 1).GetComponent<TextMeshProUGUI>();
        return dd;
    }

    /// <summary>
    /// A settings panel: its label first, then its dropdown (named after the panel, e.g.
    /// PanelGameTypeDropdown), whose pick calls chosen.
    /// </summary>
    private static GameObject settingsPanel(string name, GameObject parent, UnityEngine.Events.UnityAction chosen)
    {
        // The label is child 0 and the dropdown child 1; the dropdown's index is dropped, and
        // chosen is called with no argument.
        GameObject panel = element(name, parent, 40);
        panel.AddComponent<Image>();
        tmp("Label", panel, 0, 0, 0.5f, 1);
        dropdown(name + "Dropdown", panel, 0.5f, 0, 1, 1).onValueChanged.AddListener(v => chosen());
        return panel;
    }

    // ---------- prefabs ----------

    private static void registerPrefabs()
    {
        // Each prefab is registered under the path the scripts load it from;
        // MyUtil.COLOR_PICKER_PREFAB gives the picker's path.
        GameObject sbm = go("SpriteBlockManager");
        sbm.AddComponent<SpriteBlockManager>();
        Runtime.RegisterPrefab("Prefabs/SpriteBlockManager", sbm);

        GameObject swtGO = go("SpriteWithText");
        swtGO.AddComponent<SpriteRenderer>().sprite = new Sprite("blank");
        SpriteWithText swt = swtGO.AddComponent<SpriteWithText>();
        // The label is a TextMeshPro child; show finds it with GetComponentInChildren to print a
        // sprite's text.
        swt.myTextGO = go("Text", swtGO);
        swt.myTextGO.AddComponent<TextMeshPro>();
        Runtime.RegisterPrefab("Prefabs/SpriteWithText", swtGO);

        // Built with no parent, so its anchors apply to whatever parent it is placed under.
        GameObject picker = image("ColorPicker", null, 0.35f, 0.3f, 0.65f, 0.8f);
        picker.AddComponent<ColorPicker>();
        Runtime.RegisterPrefab(MyUtil.COLOR_PICKER_PREFAB, picker);
    }

    // ---------- the game ----------

    private static void buildArithmeticConstructor()
    {
        // An orthographic camera 10 units in front of z=0, looking along +z, with its size set to
        // GameObjectUtil.MAX_CAMERA_SIZE.
        GameObject cameraGO = go("Main Camera");
        Camera cam = cameraGO.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = GameObjectUtil.MAX_CAMERA_SIZE;
        cameraGO.transform.position = new Vector3(0, 0, -10);

        GameObject ctrGO = go("GameController");
        ArithmeticConstructorGameController ctr = ctrGO.AddComponent<ArithmeticConstructorGameController>();
        // NetCommunicator and GameObjectUtil share the controller's object, so every
        // GameObjectUtilGO set in this scene points at that same object.
        ctrGO.AddComponent<NetCommunicator>();
        ctrGO.AddComponent<GameObjectUtil>();
        ctr.CameraGO = cameraGO;
        ctr.GameObjectUtilGO = ctrGO;

        GameObject userManagerGO = go("UserManager");
        UserManager um = userManagerGO.AddComponent<UserManager>();
        // The controller and the user manager each get a reference to the other's object.
        um.gameControllerGO = ctrGO;
        ctr.UserManagerGO = userManagerGO;

        GameObject canvas = ui("Canvas", null, 0, 0, 1, 1);

        // the top panel with the game's status
        GameObject highPanel = image("HighPanel", canvas, 0, 0.88f, 1, 1);
        // The game status panel and the tutorial status panel below both fill this whole strip.
        ctr.highPanelGO = highPanel;
        GameObject statusPanelGO = ui("GameStatusPanel", highPanel, 0, 0, 1, 1);
        GameStatusPanel statusPanel = statusPanelGO.AddComponent<GameStatusPanel>();
        ctr.gameStatusPanelGO = statusPanelGO;
        // The status panel gets the controller's object twice, once as the game controller and
        // once as the holder of GameObjectUtil.
        statusPanel.gameControllerGO = ctrGO;
        statusPanel.gameObjectUtilGO = ctrGO;
        statusPanel.UserTextGO = tmp("UserText", statusPanelGO, 0.01f, 0.5f, 0.25f, 1);
        statusPanel.serdzeGOArr = new GameObject[5];
        // Five images, Heart0 to Heart4, in serdzeGOArr; each is 0.03 wide and stepped by 0.04, so
        // Heart0 spans x 0.01-0.04 and Heart4 0.17-0.20.
        for (int i = 0; i < 5; i++)
        {
            statusPanel.serdzeGOArr[i] = image("Heart" + i, statusPanelGO, 0.01f + 0.04f * i, 0.05f, 0.04f + 0.04f * i, 0.45f);
        }
        statusPanel.targetNumberTextGO = text("TargetNumberText", statusPanelGO, 0.45f, 0, 0.55f, 1);
        statusPanel.scoreTextGO = text("ScoreText", statusPanelGO, 0.6f, 0, 0.7f, 1);
        statusPanel.statusTextGO = text("StatusText", statusPanelGO, 0.7f, 0, 0.9f, 1);
        // The skull is a child of the canvas, not of the status panel, centred and hidden at
        // start; Coins below uses the same rect.
        statusPanel.skullGO = image("Skull", canvas, 0.47f, 0.46f, 0.53f, 0.54f, false);

        // the tutorial's status panel
        GameObject guideStatusGO = image("GuideStatusPanel", highPanel, 0, 0, 1, 1);
        GuideStatusPanel guideStatus = guideStatusGO.AddComponent<GuideStatusPanel>();
        ctr.guideStatusPanelGO = guideStatusGO;
        GameObject guideBack = button("ButtonGuideBack", guideStatusGO, "TextGuideBack", 0.01f, 0.1f, 0.15f, 0.9f);
        GameObject guideForw = button("ButtonGuideForw", guideStatusGO, "TextGuideForw", 0.75f, 0.1f, 0.9f, 0.9f);
        // The labels are reached as child 0, as button builds them.
        guideStatus.TextTmprBackGO = guideBack.transform.GetChild(0).gameObject;
        guideStatus.TextTmprForwGO = guideForw.transform.GetChild(0).gameObject;
        guideStatus.TmprGuideGameTitleGO = tmp("TmprGuideGameTitle", guideStatusGO, 0.2f, 0, 0.7f, 1);

        // the buttons over the field
        GameObject menuButtonGO = image("ButtonMenu", canvas, 0.92f, 0.89f, 0.99f, 0.99f);
        menuButtonGO.AddComponent<Button>();
        MenuButton menuButton = menuButtonGO.AddComponent<MenuButton>();
        menuButton.mySubObject = image("MenuIcon", menuButtonGO, 0.25f, 0.25f, 0.75f, 0.75f);
        // Undo and new game carry a legacy Text label and a ButtonEventHandler instead of a TMP
        // label.
        ctr.undoButtonGO = image("ButtonUndo", canvas, 0.8f, 0.02f, 0.9f, 0.08f);
        ctr.undoButtonGO.AddComponent<Button>();
        ctr.undoButtonGO.AddComponent<ButtonEventHandler>();
        text("TextUndoLabel", ctr.undoButtonGO, 0, 0, 1, 1);
        ctr.newGameButtonGO = image("ButtonNewGame", canvas, 0.9f, 0.02f, 0.99f, 0.08f);
        ctr.newGameButtonGO.AddComponent<Button>();
        ctr.newGameButtonGO.AddComponent<ButtonEventHandler>();
        text("TextNewGameLabel", ctr.newGameButtonGO, 0, 0, 1, 1);
        ctr.ButtonSolutionNotInProd = button("ButtonSolutionNotInProd", canvas, "TextShowSolution", 0.01f, 0.8f, 0.1f, 0.86f);
        // The solution text and the big message start empty and hidden.
        ctr.TxtSolutionTextDeleteInProductionGO = tmp("TxtSolutionTextDeleteInProduction", canvas, 0.01f, 0.7f, 0.5f, 0.8f, "", false);
        ctr.ButtonDeletePlayerPrefsNotInProd = button("ButtonDeletePlayerPrefsNotInProd", canvas, "TextDeletePrefs", 0.11f, 0.8f, 0.2f, 0.86f);
        ctr.TraceNotInProdGO = tmp("TraceNotInProd", canvas, 0.01f, 0.0f, 0.5f, 0.05f);

        GameObject sliderGO = image("SizeChangeSlider", canvas, 0.96f, 0.25f, 1, 0.75f);
        Slider slider = sliderGO.AddComponent<Slider>();
        SizeChangeSlider sizeSlider = sliderGO.AddComponent<SizeChangeSlider>();
        sizeSlider.mainCameraGO = cameraGO;
        sizeSlider.controllerGO = ctrGO;
        sizeSlider.GameObjectUtilGO = ctrGO;
        // The slider's value changes go straight to SizeChangeSlider.SliderValueChanged.
        slider.onValueChanged.AddListener(sizeSlider.SliderValueChanged);
        ctr.SizeChangeSliderGO = sliderGO;

        // messages that fly over the screen
        ctr.TxtBigMessageGO = tmp("TxtBigMessage", canvas, 0.1f, 0.4f, 0.9f, 0.6f, "", false);
        ctr.coinsGO = image("Coins", canvas, 0.47f, 0.46f, 0.53f, 0.54f, false);
        ctr.coinsTextGO = tmp("CoinsText", ctr.coinsGO, 0, 0, 1, 1);

        // The MenuContainer object exists before the info panel is built, because the panel keeps
        // a reference to it; its component is only added in buildMenuContainer.
        GameObject menuContainerGO = ui("MenuContainer", canvas, 0, 0, 1, 1);
        GameObject infosPanelGO = image("InfosPanel", canvas, 0.1f, 0.1f, 0.9f, 0.86f);
        buildInfosPanel(infosPanelGO, ctr, um, menuContainerGO);
        ctr.InfosPanelGO = infosPanelGO;

        // Must run after buildInfosPanel, since it reads the InfosPanel component and the feedback
        // panel's first child.
        buildMenuContainer(menuContainerGO, ctr, infosPanelGO, menuButtonGO);
        ctr.MenuContainerGO = menuContainerGO;
        // The start menu made in buildMenuContainer is handed back here to the controller and then
        // to the info panel.
        ctr.StartPanelMenuGO = menuContainerGO.GetComponent<MenuContainer>().StartPanelMenuGO;
        infosPanelGO.GetComponent<InfosPanel>().StartPanelMenuGO = ctr.StartPanelMenuGO;
        // The name matches the settings panel that buildMenuContainer creates.
        infosPanelGO.GetComponent<InfosPanel>().MenuSettingsGO = menuContainerGO.GetComponent<MenuContainer>().findChildByName("PanelMenuSettings");

        ctr.SchoolNotePanelGO = buildSchoolNotePanel(canvas, ctrGO);
        buildGuide(canvas, ctr, guideBack, guideForw, guideStatus.TmprGuideGameTitleGO);
    }

    private static void buildInfosPanel(GameObject panelGO, ArithmeticConstructorGameController ctr, UserManager um, GameObject menuContainerGO)
    {
        // The info panel holds the about text, the feedback form, and the login and register
        // forms; the last two start hidden.
        InfosPanel ip = panelGO.AddComponent<InfosPanel>();
        ip.ArithmeticConstructorGameControllerGO = ctr.gameObject;
        ip.MenuContainerGO = menuContainerGO;
        ip.TextAboutUsContentGO = tmp("TextAboutUsContent", panelGO, 0.05f, 0.15f, 0.95f, 0.95f);

        ip.FeedBackPanelGO = ui("FeedBackPanel", panelGO, 0, 0.15f, 1, 1);
        text("TextYourNotesWishesToTheGame", ip.FeedBackPanelGO, 0.05f, 0.85f, 0.95f, 0.95f);
        GameObject feedbackInput = image("InputFieldFeedBack", ip.FeedBackPanelGO, 0.05f, 0.2f, 0.95f, 0.8f);
        // The feedback field is an image with a legacy Text child, not an input field, so 'type
        // InputFieldFeedBackText ...' sets that Text directly.
        ctr.InputFieldFeedBackTextGO = text("InputFieldFeedBackText", feedbackInput, 0, 0, 1, 1);
        button("ButtonSendFeedBack", ip.FeedBackPanelGO, "TextSend", 0.7f, 0.02f, 0.95f, 0.15f);
        // ButtonBack belongs to the panel itself, so it stays present whichever form is shown.
        ip.ButtonBackGO = button("ButtonBack", panelGO, "TextBack", 0.05f, 0.02f, 0.3f, 0.12f);

        ip.LoginPanelGO = ui("LoginPanel", panelGO, 0, 0, 1, 1, false);
        // LoginPanel and RegisterPanel sit on their form objects and get each input and button as
        // a GameObject.
        LoginPanel lp = ip.LoginPanelGO.AddComponent<LoginPanel>();
        tmp("TextLoginForm", ip.LoginPanelGO, 0.05f, 0.88f, 0.95f, 0.98f);
        tmp("TextUser", ip.LoginPanelGO, 0.05f, 0.75f, 0.35f, 0.85f);
        lp.InputUserGO = input("InputUser", ip.LoginPanelGO, 0.4f, 0.75f, 0.95f, 0.85f);
        tmp("TextPassword", ip.LoginPanelGO, 0.05f, 0.62f, 0.35f, 0.72f);
        lp.InputPasswordGO = input("InputPassword", ip.LoginPanelGO, 0.4f, 0.62f, 0.95f, 0.72f);
        lp.ToggleStayLoggedInGO = image("ToggleStayLoggedIn", ip.LoginPanelGO, 0.05f, 0.5f, 0.95f, 0.6f);
        lp.ToggleStayLoggedInGO.AddComponent<Toggle>();
        tmp("TextStayLoggedIn", lp.ToggleStayLoggedInGO, 0.1f, 0, 1, 1);
        lp.ButtonLoginGO = button("ButtonLogin", ip.LoginPanelGO, "TextLogin", 0.05f, 0.35f, 0.45f, 0.45f);
        lp.ButtonCancelGO = button("ButtonCancel", ip.LoginPanelGO, "TextCancel", 0.55f, 0.35f, 0.95f, 0.45f);
        lp.ButtonAnonymousGO = button("ButtonAnonymous", ip.LoginPanelGO, "TextAnonymous", 0.05f, 0.22f, 0.45f, 0.32f);
        lp.ButtonRegisterGO = button("ButtonRegister", ip.LoginPanelGO, "TextRegisterANewUser", 0.55f, 0.22f, 0.95f, 0.32f);
        lp.DynTextMessageGO = tmp("LoginDynTextMessage", ip.LoginPanelGO, 0.05f, 0.05f, 0.95f, 0.18f);
        ip.LoginInputUserGO = lp.InputUserGO;
        ip.LoginInputPasswordGO = lp.InputPasswordGO;
        ip.LoginDynTextMessageGO = lp.DynTextMessageGO;
        // UserManager gets the same inputs, toggle and message object the LoginPanel uses, so both
        // work on one set of objects.
        um.LoginInputUserGO = lp.InputUserGO;
        um.LoginInputPasswordGO = lp.InputPasswordGO;
        um.LoginInputFieldSaveLoginGO = lp.ToggleStayLoggedInGO;
        um.LoginDynTextMessageGO = lp.DynTextMessageGO;

        ip.RegisterPanelGO = ui("RegisterPanel", panelGO, 0, 0, 1, 1, false);
        RegisterPanel rp = ip.RegisterPanelGO.AddComponent<RegisterPanel>();
        tmp("TextRegisterForm", ip.RegisterPanelGO, 0.05f, 0.9f, 0.95f, 0.98f);
        tmp("TextUserNameYouWant", ip.RegisterPanelGO, 0.05f, 0.79f, 0.35f, 0.87f);
        rp.InputUserNameGO = input("InputUserName", ip.RegisterPanelGO, 0.4f, 0.79f, 0.95f, 0.87f);
        // TextPassword and TextCancel also exist in the login form; find returns the one that is
        // active.
        tmp("TextPassword", ip.RegisterPanelGO, 0.05f, 0.69f, 0.35f, 0.77f);
        rp.InputPasswordGO = input("InputRegisterPassword", ip.RegisterPanelGO, 0.4f, 0.69f, 0.95f, 0.77f);
        tmp("TextRepeatPassword", ip.RegisterPanelGO, 0.05f, 0.59f, 0.35f, 0.67f);
        rp.InputRepeatPasswordGO = input("InputRepeatPassword", ip.RegisterPanelGO, 0.4f, 0.59f, 0.95f, 0.67f);
        tmp("TextYourEmail", ip.RegisterPanelGO, 0.05f, 0.49f, 0.35f, 0.57f);
        rp.InputEmailGO = input("InputEmail", ip.RegisterPanelGO, 0.4f, 0.49f, 0.95f, 0.57f);
        tmp("TextPreferredLanguage", ip.RegisterPanelGO, 0.05f, 0.39f, 0.35f, 0.47f);
        TMP_Dropdown langDropdown = dropdown("DropdownLanguage", ip.RegisterPanelGO, 0.4f, 0.39f, 0.95f, 0.47f);
        // Options come from MyData.TextLanguageArr; RefreshShownValue puts the current one into
        // the caption.
        langDropdown.AddOptions(new List<string>(MyData.TextLanguageArr));
        langDropdown.RefreshShownValue();
        rp.DropdownLanguageGO = langDropdown.gameObject;
        rp.ButtonRegisterGO = button("ButtonDoRegister", ip.RegisterPanelGO, "TextRegister", 0.05f, 0.25f, 0.45f, 0.35f);
        rp.ButtonCancelGO = button("ButtonRegisterCancel", ip.RegisterPanelGO, "TextCancel", 0.55f, 0.25f, 0.95f, 0.35f);
        // The register message object goes to UserManager only; RegisterPanel gets no field for
        // it.
        GameObject registerMessage = tmp("RegisterDynTextMessage", ip.RegisterPanelGO, 0.05f, 0.05f, 0.95f, 0.2f);
        um.RegisterInputUserNameGO = rp.InputUserNameGO;
        um.RegisterInputPasswordGO = rp.InputPasswordGO;
        um.RegisterInputRepeatPasswordGO = rp.InputRepeatPasswordGO;
        um.RegisterInputEmailGO = rp.InputEmailGO;
        um.RegisterDropdownPreferredLanguageGO = rp.DropdownLanguageGO;
        um.RegisterDynTextMessageGO = registerMessage;
    }

    private static void buildMenuContainer(GameObject mcGO, ArithmeticConstructorGameController ctr, GameObject infosPanelGO, GameObject menuButtonGO)
    {
        // Holds a start menu, three menu lists, a settings list and a colours list, all built
        // hidden.
        MenuContainer mc = mcGO.AddComponent<MenuContainer>();
        mc.GameControllerGO = ctr.gameObject;
        mc.InfosPanelGO = infosPanelGO;
        mc.MenuButtonGO = menuButtonGO;
        // Child 0 of the feedback panel is the TextYourNotesWishesToTheGame text, the first object
        // buildInfosPanel put there.
        mc.TextYourNotesWishesToTheGameGO = infosPanelGO.GetComponent<InfosPanel>().FeedBackPanelGO.transform.GetChild(0).gameObject;

        GameObject start = ui("StartPanelMenu", mcGO, 0.2f, 0.2f, 0.8f, 0.85f, false);
        // Each start menu button gets a ButtonEventHandler; its TMP label is named after a MyTexts
        // key.
        button("ButtonStartNewGame", start, "TextNewGame", 0.1f, 0.75f, 0.9f, 0.9f).AddComponent<ButtonEventHandler>();
        button("ButtonStartTutorial", start, "TextTutorial", 0.1f, 0.55f, 0.9f, 0.7f).AddComponent<ButtonEventHandler>();
        button("ButtonStartSettings", start, "TextSettings", 0.1f, 0.35f, 0.9f, 0.5f).AddComponent<ButtonEventHandler>();
        button("ButtonStartLogin", start, "TextLogin", 0.1f, 0.15f, 0.9f, 0.3f).AddComponent<ButtonEventHandler>();
        mc.StartPanelMenuGO = start;

        GameObject off = ui("PanelMenuOffGame", mcGO, 0, 0, 1, 1, false);
        // Names are built from each key: NewGame gives ButtonNewGameOffGame labelled TextNewGame.
        // The same label names recur across the three lists, so find prefers the visible one.
        foreach (string key in new[] { "NewGame", "Tutorial", "Settings", "Colors", "MainMenu", "Login", "Register", "FeedBack", "AboutUs", "Quit", "Cancel" })
            menuButton("Button" + key + "OffGame", off, "Text" + key);
        GameObject on = ui("PanelMenuOnGame", mcGO, 0, 0, 1, 1, false);
        foreach (string key in new[] { "Continue", "NewGame", "Settings", "Colors", "MainMenu", "FeedBack", "AboutUs", "Quit", "GoOut" })
            menuButton("Button" + key + "OnGame", on, "Text" + key);
        GameObject guide = ui("PanelMenuOnGuide", mcGO, 0, 0, 1, 1, false);
        foreach (string key in new[] { "Continue", "MainMenu", "Quit", "GoOut" })
            menuButton("Button" + key + "OnGuide", guide, "Text" + key);

        GameObject settings = ui("PanelMenuSettings", mcGO, 0, 0, 1, 1, false);
        mc.PanelLanguageGO = settingsPanel("PanelLanguage", settings, mc.ChooseLanguage);
        // The scrollbar is a child of the language dropdown; its value changes call the
        // DropdownController on the same object.
        GameObject scrollbarGO = ui("Scrollbar", mc.PanelLanguageGO.GetComponentInChildren<TMP_Dropdown>().gameObject, 0.9f, 0, 1, 1);
        Scrollbar scrollbar = scrollbarGO.AddComponent<Scrollbar>();
        DropdownController ddc = scrollbarGO.AddComponent<DropdownController>();
        scrollbar.onValueChanged.AddListener(v => ddc.changeValue());
        // Each panel's dropdown is named after its panel, e.g. PanelGameTypeDropdown, and calls
        // the matching MenuContainer method.
        mc.PanelGameTypeGO = settingsPanel("PanelGameType", settings, mc.ChooseTypeOfGame);
        mc.PanelGameComplexityGO = settingsPanel("PanelGameComplexity", settings, mc.ChooseGameComplexity);
        mc.PanelUsedNumbersGO = settingsPanel("PanelUsedNumbers", settings, mc.ChooseUsedNumbers);
        mc.PanelErrorCountGO = settingsPanel("PanelErrorCount", settings, mc.ChooseErrorCount);
        mc.PanelUndoCountGO = settingsPanel("PanelUndoCount", settings, mc.ChooseUndoCount);
        mc.PanelMoveCountGO = settingsPanel("PanelMoveCount", settings, mc.ChooseMoveCount);
        menuButton("ButtonBackFromSettings", settings, "TextBack");

        GameObject colors = ui("TwoColumnsPanelMenuColors", mcGO, 0, 0, 1, 1, false);
        // One button per name in MyData's colorNameArr: a name X gives ButtonX labelled TextX,
        // each with a ColorPickerScript.
        foreach (string colorName in MyData.getMyData().colorNameArr)
        {
            GameObject colorButton = menuButton("Button" + colorName, colors, "Text" + colorName);
            colorButton.AddComponent<ColorPickerScript>();
        }
        menuButton("ButtonBackFromColors", colors, "TextBack");
    }

    private static GameObject buildSchoolNotePanel(GameObject canvas, GameObject ctrGO)
    {
        // A hidden note panel with six note buttons, a text for the chosen note and two answer
        // buttons.
        GameObject panelGO = image("SchoolNotePanel", canvas, 0.2f, 0.2f, 0.8f, 0.8f, false);
        SchoolNotePanel snp = panelGO.AddComponent<SchoolNotePanel>();
        snp.ArithmeticConstructorGameControllerGO = ctrGO;
        snp.ObjectContainerGO = ui("ObjectContainer", panelGO, 0, 0, 1, 1);
        snp.TextNoteUsInFivePointScaleGO = tmp("TextNoteUsInFivePointScale", snp.ObjectContainerGO, 0.05f, 0.8f, 0.95f, 0.95f);
        snp.ButtonNoteGoArr = new GameObject[6];
        for (int i = 0; i <= 5; i++)
        {
            // ButtonNote0 to ButtonNote5 are each 0.13 wide and stepped by 0.15: ButtonNote0 spans
            // x 0.05-0.18 and ButtonNote5 0.80-0.93.
            snp.ButtonNoteGoArr[i] = image("ButtonNote" + i, snp.ObjectContainerGO, 0.05f + 0.15f * i, 0.55f, 0.18f + 0.15f * i, 0.75f);
            snp.ButtonNoteGoArr[i].AddComponent<Button>();
        }
        snp.TextTheNoteGO = tmp("TextTheNote", snp.ObjectContainerGO, 0.05f, 0.35f, 0.95f, 0.5f);
        snp.ButtonNoteItGO = button("ButtonNoteIt", snp.ObjectContainerGO, "TextNoteIt", 0.05f, 0.05f, 0.45f, 0.25f);
        // The answer buttons' labels are reached as child 0, which button provides.
        snp.TextNoteItGO = snp.ButtonNoteItGO.transform.GetChild(0).gameObject;
        GameObject dontNote = button("ButtonDontWantToNote", snp.ObjectContainerGO, "TextDontWantToNote", 0.55f, 0.05f, 0.95f, 0.25f);
        snp.TextDontWantToNoteGO = dontNote.transform.GetChild(0).gameObject;
        return panelGO;
    }

    private static void buildGuide(GameObject canvas, ArithmeticConstructorGameController ctr, GameObject back, GameObject forw, GameObject title)
    {
        // The guide manager sits on its own object and gets the controller, the canvas, and the
        // status panel's back and forward buttons with their labels.
        GameObject gomGO = go("GuideObjectManager");
        GuideObjectManager gom = gomGO.AddComponent<GuideObjectManager>();
        ctr.guideObjectManagerGO = gomGO;
        gom.ctrGO = ctr.gameObject;
        gom.canvasGO = canvas;
        gom.ButtonBackGO = back;
        gom.ButtonForwGO = forw;
        gom.backwardTxtGO = back.transform.GetChild(0).gameObject;
        gom.forwardTxtGO = forw.transform.GetChild(0).gameObject;
        gom.TmprGuideGameTitleGO = title;

        // GuidePanels starts hidden, and so does each of its nine phase panels.
        GameObject guidePanels = ui("GuidePanels", canvas, 0, 0, 1, 1, false);
        ctr.GuidePanelsGO = guidePanels;
        gom.HighGuidePanelGO = ui("HighGuidePanel", guidePanels, 0, 0, 1, 1);
        gom.GuidePanelGOArr = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            // GuidePanel0 to GuidePanel8 each fill the screen; p[i] below is phase i.
            gom.GuidePanelGOArr[i] = ui("GuidePanel" + i, gom.HighGuidePanelGO, 0, 0, 1, 1, false);
        }
        GameObject[] p = gom.GuidePanelGOArr;
        // each phase's panel fills the screen: its texts and pictures (blank images) in the strip
        // under the high panel, its cat, welcome and plus schema placed on the screen by the guide
        gom.thisIsAPlayFieldTxt00GO = tmp("ThisIsAPlayFieldTxt00", p[0], 0, 0.7f, 1, 0.88f);
        gom.welcomeTxt01GO = tmp("WelcomeTxt01", p[0], 0.05f, 0.5f, 0.95f, 0.7f, "", false);
        gom.catGO02 = image("Cat02", p[0], 0, 0.15f, 0.3f, 0.5f);
        gom.thisIsAStartConfigSeedTxt10GO = tmp("ThisIsAStartConfigSeedTxt10", p[1], 0, 0.7f, 1, 0.88f);
        gom.thereCanBeVariousSeedTxt11GO = tmp("ThereCanBeVariousSeedTxt11", p[1], 0, 0.7f, 1, 0.88f);
        gom.task1Txt2000GO = tmp("Task1Txt2000", p[2], 0, 0.79f, 1, 0.88f);
        gom.canAddNewNumbersTxt211GO = tmp("CanAddNewNumbersTxt211", p[2], 0, 0.7f, 1, 0.79f);
        gom.toDoItPullThemFromHereTxt212GO = tmp("ToDoItPullThemFromHereTxt212", p[2], 0, 0.7f, 1, 0.79f);
        // The negative numbers text and the stripe text split that strip into left and right
        // halves.
        gom.theseAreNegativeNumbersTxt22GO = tmp("TheseAreNegativeNumbersTxt22", p[2], 0, 0.7f, 0.5f, 0.79f);
        gom.ifNeedMoveTheStripeTxt23GO = tmp("IfNeedMoveTheStripeTxt23", p[2], 0.5f, 0.7f, 1, 0.79f);
        gom.task1Img20GO = image("Task1Img20", p[2], 0.8f, 0.7f, 1, 0.88f);
        gom.itIsImportantTxt30GO = tmp("ItIsImportantTxt30", p[3], 0, 0.79f, 1, 0.88f);
        gom.ruleDescriptionTxt31GO = tmp("RuleDescriptionTxt31", p[3], 0, 0.7f, 1, 0.79f);
        gom.theseAreTriplesTxt32GO = tmp("TheseAreTriplesTxt32", p[3], 0, 0.7f, 0.5f, 0.79f);
        gom.theseAreNotTxt33GO = tmp("TheseAreNotTxt33", p[3], 0.5f, 0.7f, 1, 0.79f);
        // PlusSchema34 and PlusSchema52 take the same lower-left rect in their phases.
        gom.plusSchema34GO = image("PlusSchema34", p[3], 0.1f, 0.1f, 0.3f, 0.3f);
        gom.task2Txt4000GO = tmp("Task2Txt4000", p[4], 0, 0.7f, 0.8f, 0.88f);
        gom.task2Img40GO = image("Task2Img40", p[4], 0.8f, 0.7f, 1, 0.88f);
        gom.task3Txt5200GO = tmp("Task3Txt5200", p[5], 0, 0.79f, 0.8f, 0.88f);
        gom.numbersAreToSetSoThatTxt51GO = tmp("NumbersAreToSetSoThatTxt51", p[5], 0, 0.7f, 0.8f, 0.79f);
        gom.task3Image50GO = image("Task3Image50", p[5], 0.8f, 0.7f, 1, 0.88f);
        gom.plusSchema52GO = image("PlusSchema52", p[5], 0.1f, 0.1f, 0.3f, 0.3f);
        gom.thisIsImportantTxt60GO = tmp("ThisIsImportantTxt60", p[6], 0, 0.82f, 1, 0.88f);
        gom.noTripleNoSettingTxt61GO = tmp("NoTripleNoSettingTxt61", p[6], 0, 0.76f, 1, 0.82f);
        gom.noConflictAllowedTxt62GO = tmp("NoConflictAllowedTxt62", p[6], 0, 0.7f, 1, 0.76f);
        gom.goalFindNumberChainTxt70GO = tmp("GoalFindNumberChainTxt70", p[7], 0, 0.82f, 1, 0.88f);
        gom.set8InGreenCellTxt71GO = tmp("Set8InGreenCellTxt71", p[7], 0, 0.76f, 1, 0.82f);
        gom.solutionTxt72GO = tmp("SolutionTxt72", p[7], 0, 0.7f, 1, 0.76f);
    }

    // ---------- the Settings scene ----------

    /// <summary>
    /// A row of the settings list: anchored at the list's top, UiPositionController stacks the rows.
    /// </summary>
    private static GameObject row(string name, GameObject list, float height)
    {
        // Anchored to the list's top edge with its pivot there, so a row hangs down from that edge
        // by its height; UiPositionController then stacks the rows.
        GameObject g = ui(name, list, 0, 1, 1, 1);
        RectTransform rt = (RectTransform)g.transform;
        rt.pivot = new Vector2(0.5f, 1);
        rt.sizeDelta = new Vector2(0, height);
        return g;
    }

    /// <summary>
    /// A dropdown row with its three children as in Unity (caption, arrow, the template it opens).
    /// </summary>
    private static TMP_Dropdown rowDropdown(string name, GameObject list, string captionName, params string[] options)
    {
        // Children follow Unity's order: caption 0, Arrow 1, Template 2.
        GameObject g = row(name, list, 150);
        g.AddComponent<Image>();
        TMP_Dropdown dd = g.AddComponent<TMP_Dropdown>();
        dd.captionText = tmp(captionName, g, 0, 0, 0.9f, 1).GetComponent<TextMeshProUGUI>();
        image("Arrow", g, 0.9f, 0, 1, 1);
        // The template is anchored from the row's bottom edge down three row heights (450 units
        // for a 150 row) and stays hidden.
        ui("Template", g, 0, -3, 1, 0, false);
        dd.AddOptions(new List<string>(options));
        return dd;
    }

    private static void buildSettings()
    {
        GameObject canvas = ui("Canvas", null, 0, 0, 1, 1);
        // The settings controller gets an object of its own; the list's rows call into it.
        SettingsController sc = go("SettingsController").AddComponent<SettingsController>();

        // taller than the screen: its last rows are reached by dragging the list up
        GameObject list = ui("SettingsList", canvas, 0.1f, 0, 0.9f, 1);
        UiPositionController upc = list.AddComponent<UiPositionController>();
        // The title row is the list's top element and the play button its bottom one;
        // UiPositionController is given both ends.
        upc.highestElementGO = row("TextTypeOfGame", list, 150);
        upc.highestElementGO.AddComponent<TextMeshProUGUI>();
        // The type-of-game dropdown starts with no options.
        TMP_Dropdown dd = rowDropdown("DropdownTypeOfGame", list, "LabelTypeOfGame");
        dd.onValueChanged.AddListener(v => sc.typeOfGameChosen());
        sc.typeOfGameGO = dd.gameObject;
        sc.typeOfGameLabelGO = dd.captionText.gameObject;
        // Options are none, 3, 5, 10 and 20; index 0 is none.
        dd = rowDropdown("DropdownBlockedLastTaskCnt", list, "LabelBlockedLastTaskCnt", "none", "3", "5", "10", "20");
        dd.onValueChanged.AddListener(v => sc.blockedLastTaskCntChosen());
        sc.blockedLastTaskCntGO = dd.gameObject;
        sc.blockedLastTaskCntLabelGO = dd.captionText.gameObject;
        GameObject curv = row("InputCurvatureFrom", list, 150);
        // Input rows react on onEndEdit, which Commands' type command fires, so 'type
        // InputCurvatureFrom 2' calls saveCurvFrom at once.
        curv.AddComponent<TMP_InputField>().onEndEdit.AddListener(t => sc.saveCurvFrom());
        curv = row("InputCurvatureTo", list, 150);
        curv.AddComponent<TMP_InputField>().onEndEdit.AddListener(t => sc.saveCurvTo());
        upc.lowestElementGO = row("ButtonPlay", list, 150);
        upc.lowestElementGO.AddComponent<Button>().onClick.AddListener(sc.Play);
    }

    // ---------- the Tilemap scene ----------

    private static Grid tilemapGrid(string name)
    {
        // A Grid on the named object with one child Tilemap, the one GetComponentInChildren
        // returns below.
        GameObject g = go(name);
        Grid grid = g.AddComponent<Grid>();
        go("Tilemap", g).AddComponent<UnityEngine.Tilemaps.Tilemap>();
        return grid;
    }

    private static UnityEngine.Tilemaps.Tile tile(string spriteName)
    {
        // A new Tile whose sprite is named as given; show prints that name for each tile.
        UnityEngine.Tilemaps.Tile t = ScriptableObject.CreateInstance<UnityEngine.Tilemaps.Tile>();
        t.sprite = new Sprite(spriteName);
        return t;
    }

    private static void buildTilemap()
    {
        GameObject cameraGO = go("Main Camera");
        Camera cam = cameraGO.AddComponent<Camera>();
        cam.orthographic = true;
        // With size 6 at y -1, the view reaches from y -7 to 5, which holds the field and the
        // strip below it.
        cam.orthographicSize = 6;
        cameraGO.transform.position = new Vector3(0, -1, -10);

        GameController gc = go("GameController").AddComponent<GameController>();
        // 10 by 8 cells: x runs from -5 to 4 and y from -4 to 3, 80 cells in all.
        gc.fldW = 10;
        gc.fldH = 8;
        // the field's cells around (0,0); the strip two rows below it, wider than the screen
        gc.playFieldGrid = tilemapGrid("PlayFieldGrid");
        UnityEngine.Tilemaps.Tilemap field = gc.playFieldGrid.GetComponentInChildren<UnityEngine.Tilemaps.Tilemap>();
        // One blank tile is shared by every field cell, while each strip cell gets its own tile.
        UnityEngine.Tilemaps.Tile blank = tile("blank");
        for (int x = -gc.fldW / 2; x < gc.fldW / 2; x++)
            for (int y = -gc.fldH / 2; y < gc.fldH / 2; y++)
                field.SetTile(new Vector3Int(x, y, 0), blank);
        gc.chooseNumberGrid = tilemapGrid("ChooseNumberGrid");
        UnityEngine.Tilemaps.Tilemap strip = gc.chooseNumberGrid.GetComponentInChildren<UnityEngine.Tilemaps.Tilemap>();
        for (int n = -20; n <= 20; n++)
            strip.SetTile(new Vector3Int(n, -(gc.fldH / 2) - 2, 0), tile("" + n));
        // The dragging sprite starts with a renderer but no sprite.
        gc.draggingSpriteGO = go("DraggingSprite");
        gc.draggingSpriteGO.AddComponent<SpriteRenderer>();
    }

    // ---------- the TextProbe scene ----------

    private static void buildTextProbe()
    {
        // Same camera as the game scene; this scene holds only that camera and a
        // TextProbeController.
        GameObject cameraGO = go("Main Camera");
        Camera cam = cameraGO.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = GameObjectUtil.MAX_CAMERA_SIZE;
        cameraGO.transform.position = new Vector3(0, 0, -10);
        go("TextProbeController").AddComponent<TextProbeController>();
    }
}
