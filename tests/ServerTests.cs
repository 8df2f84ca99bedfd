/*
 * Runs the game against a GameServerHost started in-process for each test, since xUnit builds a
 * new class instance per test and calls Dispose afterwards. start() opens the
 * ArithmeticConstructor scene pointed at server.Url and runs frames until a game is in GAME
 * status. Tests then drive menus with commands and check the screen dump, PlayerPrefs and the
 * server's request log, whose entries read like "login USR=... ARGS=...". post sends raw requests
 * to create accounts and data before the game starts. The error-path tests use a prefs file with
 * stored credentials, or fakeServer, which answers every request with one fixed status and body.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using GameServer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Issue 3: sign-in, score, feedback and rating against the server stand-in, started in-process.
/// </summary>
public class ServerTests : IDisposable
{
    /// <summary>
    /// Each test instance owns its own server, so the request log starts empty in every test and
    /// index 0 is the game's first call.
    /// </summary>
    private GameServerHost server = new GameServerHost();

    public ServerTests()
    {
        server.Start();
    }

    public void Dispose()
    {
        server.Dispose();
    }

    private TestGame start(string prefsFile = null)
    {
        TestGame g = new TestGame(serviceUrl: server.Url, prefsFile: prefsFile);
        // RunUntil fails the test if no game reaches GAME status within 10 s of game time.
        g.RunUntil(() => g.Ctr.currentGame != null && g.Ctr.getStatus() == GAME_STATUS.GAME);
        return g;
    }

    private bool logged(string start)
    {
        // A prefix match over every logged request, so the first matching entry is enough.
        return server.Log.Exists(l => l.StartsWith(start));
    }

    private static string text(TestGame g, string name)
    {
        return g.Get<TMP_Text>(name).text;
    }

    /// <summary>
    /// A call to the stand-in as the game makes it (the tests' own way to set up users).
    /// </summary>
    private HttpStatusCode post(string func, string usr, string args)
    {
        // usr and args are inserted as raw JSON, so callers pass "null" or a JSON object, while
        // func is quoted as a string; APP is always null. With func "x", usr "null" and args "{}",
        // the body is {"APP":null,"USR":null,"FUNC":"x","ARGS":{}}.
        string body = "{\"APP\":null,\"USR\":" + usr + ",\"FUNC\":\"" + func + "\",\"ARGS\":" + args + "}";
        // .Result blocks until the reply arrives. The status code is returned, though the callers
        // here ignore it.
        using (HttpClient c = new HttpClient())
            return c.PostAsync(server.Url, new StringContent(body, Encoding.UTF8, "application/json")).Result.StatusCode;
    }

    private void registerBob()
    {
        // Registers the set-up user with German as the language. The password is sent as the hex
        // SHA-1 of the user name and password joined by a colon.
        post("register_user", "null", "{\"usr_name\":\"bob\",\"usr_password\":\"" + GameServerHost.Sha1Hex("bob:Secret#123") + "\",\"usr_email\":\"bob@example.org\",\"usr_lang\":\"de\"}");
    }

    /// <summary>
    /// The form only opens the menu and the register panel and fills the fields; nothing is
    /// submitted. Each test can then alter fields or pick a language before clicking register.
    /// </summary>
    private static readonly string[] REGISTER_FORM = { "click MenuContainer.ClickActivateDeactiveMenuOnOffGame", "click MenuContainer.ClickRegister",
        "type InputUserName carol", "type InputRegisterPassword Secret#123", "type InputRepeatPassword Secret#123", "type InputEmail carol@example.org" };

    [Fact]
    public void FirstStartIsAnonymousAndNextStartLogsInWithIt()
    {
        // With a fresh prefs file, the game stores a generated name starting with ANONYMOUS_. Its
        // very first request is a login with USR=anonymous, and the screen shows a score of 000.
        using (TestGame first = start())
        {
            string shown = first.Show();
            Assert.Contains("text UserText: anonymous", shown);
            Assert.Contains("text ScoreText: 000", shown);
            string user = PlayerPrefs.GetString("USR_usr_name");
            Assert.StartsWith("ANONYMOUS_", user);
            Assert.Equal("login USR=anonymous ARGS=null", server.Log[0]);

            // A second start on the same prefs file must log in with the stored generated name,
            // while the screen still says anonymous.
            using (TestGame next = start(first.PrefsFile))
            {
                Assert.Equal("login USR=" + user + " ARGS=null", server.Log.FindLast(l => l.StartsWith("login")));
                Assert.Contains("text UserText: anonymous", next.Show());
            }
        }
    }

    [Fact]
    public void LoginDialogShowsServerMessageThenLogsInAndKeepsUser()
    {
        // Before the game starts, the set-up user is registered and a solution is saved for them.
        // After login, the score must read 020.
        registerBob();
        post("save_solution", "{\"usr_name\":\"bob\",\"usr_password\":\"Secret#123\"}", "{\"solution\":\"[[1,1],[2,2]]\"}");
        using (TestGame g = start())
        {
            // A wrong password shows the server's message in the dialog, and the login panel stays
            // open.
            g.Run("click MenuContainer.ClickActivateDeactiveMenuOnOffGame", "click MenuContainer.ClickLogin",
                "type InputUser bob", "type InputPassword wrong", "click InfosPanel.ClickDoLogin");
            g.RunUntil(() => text(g, "LoginDynTextMessage") != "");
            Assert.Equal("Unknown user or wrong password", text(g, "LoginDynTextMessage"));
            Assert.True(g.Find("LoginPanel").activeInHierarchy);

            // With the correct password and stay-logged-in on, the panel closes and the name
            // shows. The undo label is German, following the user's stored language, and both name
            // and password are kept in PlayerPrefs.
            g.Run("type InputPassword Secret#123", "toggle ToggleStayLoggedIn on", "click InfosPanel.ClickDoLogin");
            g.RunUntil(() => text(g, "UserText") == "bob" && g.Ctr.getStatus() == GAME_STATUS.GAME);
            Assert.Contains("text ScoreText: 020", g.Show());
            Assert.False(g.Find("LoginPanel").activeInHierarchy);
            Assert.Equal(" Ein Rückschritt ", g.Get<Text>("TextUndoLabel").text);
            Assert.Equal("bob", PlayerPrefs.GetString("USR_usr_name"));
            Assert.Equal("Secret#123", PlayerPrefs.GetString("USR_usr_password"));
        }
    }

    [Fact]
    public void RegisterGoesOnAsTheNewUser()
    {
        using (TestGame g = start())
        {
            // The game running before registration is kept, so the wait below can tell when
            // registration has replaced it with a new one.
            AbstractGame before = g.Ctr.currentGame;
            g.Run(REGISTER_FORM);
            // Language option 2 must be sent as usr_lang "ru". After registering, the game runs as
            // the new user, whose save_task request must follow.
            g.Run("select DropdownLanguage 2", "click InfosPanel.ClickDoRegister");
            g.RunUntil(() => g.Ctr.currentGame != before && g.Ctr.getStatus() == GAME_STATUS.GAME);
            string shown = g.Show();
            Assert.Contains("text TxtBigMessage: " + MyTexts.inst().TextRegisteredOk, shown);
            Assert.Contains("text UserText: carol", shown);
            Assert.Contains("\"usr_name\":\"carol\"", server.Log.Find(l => l.StartsWith("register_user")));
            Assert.Contains("\"usr_lang\":\"ru\"", server.Log.Find(l => l.StartsWith("register_user")));
            g.RunUntil(() => logged("save_task USR=carol "));
            Assert.Equal("carol", PlayerPrefs.GetString("USR_usr_name"));
        }
    }

    [Fact]
    public void LogoutGoesBackToTheAnonymousPlayer()
    {
        using (TestGame g = start())
        {
            // The generated anonymous name is read before registering. Logging out must start a
            // new game, log in with exactly that name and store it in prefs again.
            string anonymous = PlayerPrefs.GetString("USR_usr_name");
            g.Run(REGISTER_FORM);
            g.Run("click InfosPanel.ClickDoRegister");
            g.RunUntil(() => text(g, "UserText") == "carol" && g.Ctr.getStatus() == GAME_STATUS.GAME);

            AbstractGame before = g.Ctr.currentGame;
            g.Run("click InfosPanel.ClickLogout");
            g.RunUntil(() => g.Ctr.currentGame != before && g.Ctr.getStatus() == GAME_STATUS.GAME);
            Assert.Equal("anonymous", text(g, "UserText"));
            Assert.Equal("login USR=" + anonymous + " ARGS=null", server.Log.FindLast(l => l.StartsWith("login")));
            Assert.Equal(anonymous, PlayerPrefs.GetString("USR_usr_name"));
        }
    }

    [Fact]
    public void WinningSendsSolutionAndTheScoreFliesIn()
    {
        using (TestGame g = start())
        {
            // Bounds the time_ms the game reports, which cannot exceed the time since this point
            // plus a second's margin.
            Stopwatch sinceStart = Stopwatch.StartNew();
            ArithmeticConstructorRules rul = g.Rules;
            // Starting a game sends save_task for the anonymous player with task_type RDS.
            g.RunUntil(() => logged("save_task USR=ANONYMOUS_"));
            Assert.Contains("\"task_type\":\"RDS\"", server.Log.Find(l => l.StartsWith("save_task")));

            // Dragging the target value onto the target cell wins in one move, so the solution
            // reports one move, no undo and no error.
            g.DragValue(rul.targetValue, g.Ctr.fieldMan.get(rul.targetCellCoord));
            g.RunUntil(() => g.Find("Coins").activeSelf);
            string line = server.Log.Find(l => l.StartsWith("save_solution"));
            Assert.Contains("\"move_cnt\":1,\"undo_cnt\":0,\"err_cnt\":0,\"time_ms\":", line);
            // The key "time_ms": is 10 characters long. The number runs from there to the end of
            // the line, less the closing brace, so …"time_ms":1234} gives 1234.
            int timeMs = int.Parse(line.Substring(line.IndexOf("\"time_ms\":") + 10).TrimEnd('}'));
            Assert.InRange(timeMs, 0, sinceStart.ElapsedMilliseconds + 1000);

            // a new player: the score of this game is the total
            int total = int.Parse(text(g, "CoinsText").TrimStart('+'));
            Assert.True(total > 0);
            // The 1.7 s wait lets the coins fly into the score, which must then show the game's
            // total with three digits, e.g. 25 as 025.
            g.Run("wait 1.7");
            Assert.Contains("text ScoreText: " + total.ToString("000"), g.Show());
        }
    }

    [Fact]
    public void FeedbackIsSentAndFailureIsShown()
    {
        using (TestGame g = start())
        {
            g.Run("click MenuContainer.ClickActivateDeactiveMenuOnOffGame", "click MenuContainer.ClickFeedBack",
                "type InputFieldFeedBackText More levels please", "click InfosPanel.ClickSendFeedBack");
            // The first send succeeds. The log shows ARGS with escaped quotes, so the text arrives
            // as a JSON string holding the object.
            g.RunUntil(() => text(g, "TxtBigMessage") == MyTexts.inst().TextMessageWasSent);
            Assert.Contains("text TxtBigMessage: " + MyTexts.inst().TextMessageWasSent, g.Show());
            Assert.Contains("feedback USR=ANONYMOUS_", server.Log.Find(l => l.StartsWith("feedback")));
            Assert.Contains("{\\\"text\\\":\\\"More levels please\\\"}", server.Log.Find(l => l.StartsWith("feedback")));

            // With the server stopped, the second send fails. The error message must show, and the
            // typed text must stay in the input.
            server.Stop();
            g.Run("click MenuContainer.ClickActivateDeactiveMenuOnOffGame", "click MenuContainer.ClickFeedBack",
                "type InputFieldFeedBackText Hello", "click InfosPanel.ClickSendFeedBack");
            g.RunUntil(() => text(g, "TxtBigMessage") == MyTexts.inst().TextErrorWhileSendingMessage);
            Assert.Contains("text TxtBigMessage: " + MyTexts.inst().TextErrorWhileSendingMessage, g.Show());
            Assert.Equal("Hello", g.Get<Text>("InputFieldFeedBackText").text);
        }
    }

    [Fact]
    public void QuitNoteLightsStarsSendsNoteLogsOutAndEnds()
    {
        using (TestGame g = start())
        {
            // Picking note 3 shows its text. Stars 1 to 3 are fully opaque, and stars 4 and 5 have
            // alpha 100/255 ≈ 0.392, compared to three decimals.
            g.Run("click MenuContainer.ClickActivateDeactiveMenuOnOffGame", "click MenuContainer.ClickQuit", "click SchoolNotePanel.ClickNote3");
            Assert.Contains("text TextTheNote: " + MyTexts.inst().TextTheNoteArr[3], g.Show());
            for (int i = 1; i <= 5; i++)
                Assert.Equal(i <= 3 ? 1f : 100f / 255f, g.Get<Image>("ButtonNote" + i).color.a, 3);

            // Sending the note shows thanks and quits. note_app carries {"note":3}, and logout is
            // the last request logged.
            g.Run("click SchoolNotePanel.ClickNoteIt");
            Assert.Contains(MyTexts.inst().TextThankYouVeryMuchForYourNote, g.Show());
            g.RunUntil(() => Runtime.QuitRequested);
            Assert.Contains("note_app USR=", server.Log.Find(l => l.StartsWith("note_app")));
            Assert.EndsWith("ARGS={\"note\":3}", server.Log.Find(l => l.StartsWith("note_app")));
            Assert.StartsWith("logout", server.Log[server.Log.Count - 1]);
        }
    }

    [Fact]
    public void QuitWithoutNoteThanksLogsOutAndEnds()
    {
        using (TestGame g = start())
        {
            // Declining to rate thanks the player, logs out and quits without any note_app
            // request.
            g.Run("click MenuContainer.ClickActivateDeactiveMenuOnOffGame", "click MenuContainer.ClickQuit", "click SchoolNotePanel.ClickDontWantToNote");
            Assert.Contains("text TxtBigMessage: " + MyTexts.inst().TextThanksForPlaying, g.Show());
            g.RunUntil(() => Runtime.QuitRequested);
            Assert.True(logged("logout USR=ANONYMOUS_"));
            Assert.False(logged("note_app"));
        }
    }

    // ---------- error paths ----------

    [Fact]
    public void StoredLoginThatServerRefusesOpensLoginDialog()
    {
        // The credentials are stored in a fresh prefs file before the game starts. When the server
        // refuses them, the login dialog opens with its message and no game is created.
        string prefs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ac-prefs-" + Guid.NewGuid() + ".json");
        PlayerPrefs.FilePath = prefs;
        PlayerPrefs.SetString("USR_usr_name", "ghost");
        PlayerPrefs.SetString("USR_usr_password", "nothing");
        using (TestGame g = new TestGame(serviceUrl: server.Url, prefsFile: prefs))
        {
            g.RunUntil(() => g.Find("LoginPanel").activeInHierarchy);
            g.RunUntil(() => text(g, "LoginDynTextMessage") != "");
            Assert.Equal("Unknown user or wrong password", text(g, "LoginDynTextMessage"));
            Assert.Equal("login USR=ghost ARGS=null", server.Log[0]);
            Assert.Null(g.Ctr.currentGame);
        }
    }

    [Fact]
    public void RegisterFormErrorsSendNothingAndTakenNameShowsServerMessage()
    {
        // The set-up user exists, so registering that name later must be refused by the server.
        registerBob();
        using (TestGame g = start())
        {
            g.Run(REGISTER_FORM);
            // Mismatched passwords only show a message. No request is sent, as the single
            // register_user entry checked below shows.
            g.Run("type InputRepeatPassword Secret#124", "click InfosPanel.ClickDoRegister");
            Assert.Contains("text TxtBigMessage: " + MyTexts.inst().TextPasswordsNotIdentic, g.Show());
            // A too-simple password shows another message, which is hidden again after 4.5 s.
            g.Run("type InputRegisterPassword abc", "type InputRepeatPassword abc", "click InfosPanel.ClickDoRegister");
            Assert.Contains("text TxtBigMessage: " + MyTexts.inst().TextPasswordTooEasy, g.Show());
            g.Run("wait 4.5");
            Assert.False(g.Find("TxtBigMessage").activeSelf);
            // With a malformed e-mail, the message shows again and still nothing is sent.
            g.Run("type InputRegisterPassword Secret#123", "type InputRepeatPassword Secret#123", "type InputEmail carol-at-example", "click InfosPanel.ClickDoRegister");
            Assert.True(g.Find("TxtBigMessage").activeSelf);
            g.Run("wait 0.5");
            Assert.Single(server.Log.FindAll(l => l.StartsWith("register_user"))); // bob's, from the set-up

            // A valid form with a taken name is sent, and the server's refusal shows in the
            // register dialog. The player stays anonymous.
            g.Run("type InputUserName bob", "type InputEmail bob2@example.org", "click InfosPanel.ClickDoRegister");
            g.RunUntil(() => text(g, "RegisterDynTextMessage") != "");
            Assert.Equal("User name already taken", text(g, "RegisterDynTextMessage"));
            Assert.Contains("text UserText: anonymous", g.Show());
        }
    }

    /// <summary>
    /// Another server than the stand-in, answering every call with one status and body.
    /// </summary>
    private static HttpListener fakeServer(int status, string body, out string url)
    {
        // Binding to port 0 lets the OS choose a free port. The listener is stopped right away so
        // HttpListener can take that port for its prefix.
        System.Net.Sockets.TcpListener t = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        t.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)t.LocalEndpoint).Port + "/";
        t.Stop();
        HttpListener l = new HttpListener();
        l.Prefixes.Add(url);
        l.Start();
        // A background thread answers each request in turn with the same status and body.
        // Disposing the listener makes GetContext throw, and the catch swallows that exception,
        // which ends the loop.
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    HttpListenerContext ctx = l.GetContext();
                    byte[] b = Encoding.UTF8.GetBytes(body);
                    ctx.Response.StatusCode = status;
                    ctx.Response.OutputStream.Write(b, 0, b.Length);
                    ctx.Response.Close();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        return l;
    }

    [Fact]
    public void OtherServerErrorIsImpossibleToPlayAndEndsAfterSixSeconds()
    {
        string url;
        // A 500 reply with an ERROR body must show TextImpossibleToPlay followed by a colon and
        // the server's text. 5.5 s later the game scene is still active, and by 6.1 s it has
        // switched to EndScreen.
        using (HttpListener l = fakeServer(500, "{\"ERROR\":\"down for maintenance\"}", out url))
        using (TestGame g = new TestGame(serviceUrl: url))
        {
            g.RunUntil(() => g.Find("TxtBigMessage").activeSelf);
            Assert.Contains("text TxtBigMessage: " + MyTexts.inst().TextImpossibleToPlay + ":down for maintenance", g.Show());
            g.Run("wait 5.5");
            Assert.Equal("ArithmeticConstructor", Runtime.ActiveSceneName);
            g.Run("wait 0.6");
            Assert.Equal("EndScreen", Runtime.ActiveSceneName);
        }
    }
}
