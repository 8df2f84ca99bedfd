/*
 * Drives user login, logout, anonymous login and registration against a remote server, and keeps
 * the resulting credentials and language. Each public entry point fills the shared current-user
 * fields. It then starts a coroutine that calls a remote function through the controller's net
 * communicator and polls its status every 0.2 seconds until it stops sending. On success the
 * coroutines update score, language and game status and write the credentials into the persisted
 * user data; on failure they show error text or a big message, and a non-401 login error quits the
 * game. getUSR exposes the current name and password as a parameter dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UserManagement
{
    public class UserManager : MonoBehaviour
    {
        /// <summary>
        /// Shared login state: set by the send methods and by server replies, copied into the
        /// persisted data by PersistCurrentUser and read by getUSR.
        /// </summary>
        private string currentUser = null;
        private string currentPassword = null;
        private string currentLang = null;
        private string anonymousUser = null;
        /// <summary>
        /// When true, a successful login writes the current user fields to persisted data; manual
        /// login takes it from the save-login toggle, and automatic login always sets it.
        /// </summary>
        private bool persistNewUserIfLoggedIn = false;

        // settings LOGIN ***********
        public GameObject gameControllerGO;
        public GameObject LoginInputUserGO;
        public GameObject LoginInputPasswordGO;
        public GameObject LoginInputFieldSaveLoginGO;
        public GameObject LoginDynTextMessageGO;

        public GameObject RegisterInputUserNameGO;
        public GameObject RegisterInputPasswordGO;
        public GameObject RegisterInputRepeatPasswordGO;
        public GameObject RegisterInputEmailGO;
        public GameObject RegisterDropdownPreferredLanguageGO;
        public GameObject RegisterDynTextMessageGO;



        public string getcurrentUser()
        {
            return currentUser;
        }


        private ArithmeticConstructorGameController getCtr()
        {
            return gameControllerGO.GetComponent<ArithmeticConstructorGameController>();
        }
        private GameObjectUtil getGOU()
        {
            return getCtr().getGameObjectUtil();
        }

        /// <summary>
        /// Reads name, password and the save-login toggle from the login form; the language and
        /// anonymous name are left as they are.
        /// </summary>
        public void sendLoginManual()
        {
            Debug.Log("UserManager.sendLoginManual");
            currentUser = LoginInputUserGO.GetComponent<TMP_InputField>().text;
            currentPassword = LoginInputPasswordGO.GetComponent<TMP_InputField>().text;
            persistNewUserIfLoggedIn = LoginInputFieldSaveLoginGO.GetComponent<Toggle>().isOn;
            StartCoroutine(sendLoginCOR(false));
        }

        /// <summary>
        /// Restores the credentials, language and anonymous name saved earlier by
        /// PersistCurrentUser or by registration, and logs in with them, always persisting the
        /// outcome.
        /// </summary>
        public void sendLoginAuto()
        {
            currentUser = MyData.getMyData().USR_usr_name;
            currentPassword = MyData.getMyData().USR_usr_password;
            currentLang = MyData.getMyData().USR_usr_lang;
            anonymousUser = MyData.getMyData().ANONYMOUS_usr_name;
            persistNewUserIfLoggedIn = true;
            StartCoroutine(sendLoginCOR(true));
        }

        public void sendLogout()
        {
            // Logging out switches to the remembered anonymous account; its password is the part
            // of its name from index 10 on, so a 14-character name yields its last 4 characters.
            currentUser = anonymousUser;
            if (currentUser != null && !"".Equals(currentUser))
            {
                currentPassword = currentUser.Substring(10);
            }
            // The anonymous credentials are saved first because sendLoginAuto reads them back from
            // the persisted data.
            PersistCurrentUser();
            sendLoginAuto();
        }


        public void sendAnonymousLogin()
        {
            // An anonymous login is exactly a logout.
            sendLogout();
        }


        public void changeCurrentLanguage(string lang)
        {
            // Only a real change sets the text language and restarts the game through INIT_GAME,
            // so re-selecting the current language does nothing.
            if (!lang.Equals(currentLang))
            {
                currentLang = lang;
                MyTexts.setLang(currentLang);
                getCtr().setStatus(GAME_STATUS.INIT_GAME);       
            }
        }

        /// <summary>
        /// autoLogin tells whether the call came from sendLoginAuto; it only changes how 401 and
        /// offline results are handled.
        /// </summary>
        IEnumerator sendLoginCOR(bool autoLogin)
        {
            ArithmeticConstructorGameController ctr = getCtr();
            NetCommunicator netComm = ctr.getNetCommunicator();

            MyData myData = MyData.getMyData();

            int communicationHandler = netComm.callRemoteFunction("login", null);
            NetCommunicator.COMM_STATUS comm_status;
            // Polls every 0.2 seconds; the loop yields at least once before the first status check
            // and ends on any status other than SENDING.
            do {
                yield return new WaitForSeconds(0.2f);
                comm_status = netComm.getStatus(communicationHandler);
            } while (comm_status == NetCommunicator.COMM_STATUS.SENDING);

            if (comm_status == NetCommunicator.COMM_STATUS.OK)
            {
                Dictionary<string, object> response = netComm.getResponse(communicationHandler);
                // A successful reply clears any earlier login error text.
                LoginDynTextMessageGO.GetComponent<TextMeshProUGUI>().text = "";
                if (response.ContainsKey("USR"))
                {
                    Dictionary<string, object> usr = (Dictionary<string, object>)response["USR"];
                    string usr_type = (string)usr["usr_type"];
                    // For an anonymous account the server's name becomes both the current and the
                    // remembered anonymous user, with the password taken from index 10 onward as
                    // in sendLogout.
                    if ("ANONYMOUS".Equals(usr_type))
                    {
                        currentUser = (string)usr["usr_name"];
                        currentPassword = currentUser.Substring(10);
                        anonymousUser = currentUser;
                    }
                }
                if (response.ContainsKey("DATA"))
                {
                    Dictionary<string, object> data = (Dictionary<string, object>)response["DATA"];
                    Debug.Log("data ist da: " + string.Join(" ", data));
                    // The score arrives as a string and is parsed to an int, so "42" becomes 42; a
                    // null value resets it to 0, and the status panel is refreshed in both cases.
                    if (data.ContainsKey("usr_score"))
                    {
                        object usrScore;
                        if (!data.TryGetValue("usr_score", out usrScore))
                        {
                            myData.currentScore = 0;
                        }
                        else
                        {
                            if (usrScore == null)
                            {
                                myData.currentScore = 0;
                            }
                            else
                            {
                                myData.currentScore = int.Parse((string)data["usr_score"]);
                            }
                            ctr.getGameStatusPanel().refresh();
                        }
                    }
                    // A language in the reply overrides the local one and restarts the game
                    // through INIT_GAME.
                    if (data.ContainsKey("usr_lang"))
                    {
                        currentLang = data["usr_lang"].ToString();
                        MyTexts.setLang(currentLang);
                        getCtr().setStatus(GAME_STATUS.INIT_GAME);
                    }

                }

                // Persisting here stores any anonymous name or server language adopted above.
                if (persistNewUserIfLoggedIn)
                {
                    PersistCurrentUser();
                }
                // Releases the handle once the response has been read.
                netComm.Close(communicationHandler);
            } else if (comm_status == NetCommunicator.COMM_STATUS.RECEIVE_ERROR) {
                // A 401 means rejected credentials. After an automatic login the login panel is
                // opened so the user can enter them, and the server's message is shown, or the
                // default failure text when that message is empty.
                if (netComm.getResponseCode(communicationHandler) == 401)
                {
                    Debug.Log("SETTING ERROR TEXT: " + netComm.getErrorMessage(communicationHandler));
                    if (autoLogin)
                    {
                        getCtr().InfosPanelGO.GetComponent<InfosPanel>().activateLogin();
                    }

                    if (netComm.getErrorMessage(communicationHandler) != null && !"".Equals(netComm.getErrorMessage(communicationHandler)))
                    {
                        LoginDynTextMessageGO.GetComponent<TextMeshProUGUI>().text = netComm.getErrorMessage(communicationHandler);
                    }
                    else
                    {
                        LoginDynTextMessageGO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextLoginFailed;
                    }
                }
                else
                {
                    // Any other receive error ends the game: the message is shown for 6 seconds
                    // and the quit is scheduled after the same delay.
                    ctr.animateBigMessage(MyTexts.inst().TextImpossibleToPlay + ":" + netComm.getErrorMessage(communicationHandler), 6.0f, false, 1f, 1f, 1f, 1f, 0, 1, true, 0.1f, 0.9f, 0.4f, 0.6f);
                    StartCoroutine(ctr.quitInFuture(6));   // 6 Sekunden
                }
            }
            else
            {
                // Any status other than OK or RECEIVE_ERROR is treated as offline; a manual login
                // calls ClickBack on the infos panel, while an automatic one starts the game
                // anyway.
                ctr.animateBigMessage(MyTexts.inst().TextOffline, 6.0f, false, 1f, 1f, 1f, 1f, 0, 1, true, 0.1f, 0.9f, 0.4f, 0.6f);
                if (!autoLogin)
                {
                    getCtr().InfosPanelGO.GetComponent<InfosPanel>().ClickBack();
                }
                else
                {
                    getCtr().initGame();
                }
            }
        }

        /// <summary>
        /// Empties every registration input and selects the first language option.
        /// </summary>
        private void cleanupRegisterMask()
        {
            RegisterInputUserNameGO.GetComponent<TMP_InputField>().text = "";
            RegisterInputPasswordGO.GetComponent<TMP_InputField>().text = "";
            RegisterInputRepeatPasswordGO.GetComponent<TMP_InputField>().text = "";
            RegisterInputEmailGO.GetComponent<TMP_InputField>().text = "";
            RegisterDynTextMessageGO.GetComponent<TMP_Text>().text = "";
            RegisterDropdownPreferredLanguageGO.GetComponent<TMP_Dropdown>().value = 0;
        }

        IEnumerator sendRegisterCOR(string usr, string pwd, string email, string lang)
        {
            ArithmeticConstructorGameController ctr = getCtr();
            NetCommunicator netComm = ctr.getNetCommunicator();

            MyData myData = MyData.getMyData();
            Dictionary<string, object> parms = new Dictionary<string, object>();
            parms.Add("usr_name", usr);
            // The password is sent only as the SHA1 of name, colon and password, so name u1 with
            // password p1 hashes the string u1:p1.
            parms.Add("usr_password", MyUtil.SHA1(usr + ":" + pwd));
            parms.Add("usr_email", email);
            parms.Add("usr_lang", lang);
            int communicationHandler = netComm.callRemoteFunction("register_user", parms);
            NetCommunicator.COMM_STATUS comm_status;
            do
            {
                yield return new WaitForSeconds(0.2f);
                comm_status = netComm.getStatus(communicationHandler);
            } while (comm_status == NetCommunicator.COMM_STATUS.SENDING);

            if (comm_status == NetCommunicator.COMM_STATUS.OK)
            {
                Dictionary<string, object> response = netComm.getResponse(communicationHandler);
                Debug.Log("Register - ok: " + MyJsonUtil.ToJson(response));
                netComm.Close(communicationHandler);
                // Name, password and language are read back from the form here, which is why
                // cleanupRegisterMask runs only afterwards; the stored password is the plain
                // input, not the hash sent above.
                myData.USR_usr_name = this.RegisterInputUserNameGO.GetComponent<TMP_InputField>().text;
                myData.USR_usr_password = this.RegisterInputPasswordGO.GetComponent<TMP_InputField>().text;
                TMP_Dropdown dropDownLang = RegisterDropdownPreferredLanguageGO.GetComponent<TMP_Dropdown>();
                myData.USR_usr_lang = dropDownLang.options[dropDownLang.value].text;
                // Array.IndexOf gives -1 when the chosen language text is not in TextLanguageArr.
                myData.languageIdx = System.Array.IndexOf(MyData.TextLanguageArr, myData.USR_usr_lang);
                currentUser = myData.USR_usr_name;
                currentPassword = myData.USR_usr_password;
                Debug.Log("Saving Data: usr:" + myData.USR_usr_name);

                // The new account becomes the saved user that sendLoginAuto later logs in with.
                myData.saveMyData();

                ctr.setStatus(GAME_STATUS.INIT_GAME);

                ctr.StartPanelMenuGO.SetActive(true);
                cleanupRegisterMask();
                ctr.animateBigMessage(MyTexts.inst().TextRegisteredOk, 3.0f, true, 0f, 1f, 0f, 1f, 0, 1, true, 0.1f, 0.9f, 0.4f, 0.6f);

                // A new account starts with a score of 0.
                myData.currentScore = 0;
                ctr.getGameStatusPanel().refresh();
            }
            else if (comm_status == NetCommunicator.COMM_STATUS.RECEIVE_ERROR)
            {
                // A 401 is only logged here; any receive error puts the server's message under the
                // registration form.
                if (netComm.getResponseCode(communicationHandler) == 401)
                {
                    Debug.Log("Komisch auf regsitert 401 zu liefern ");
                }
                RegisterDynTextMessageGO.GetComponent<TMP_Text>().text = netComm.getErrorMessage(communicationHandler);
            }
            else
            {
                // As with login, any other status counts as offline.
                ctr.animateBigMessage(MyTexts.inst().TextOffline, 6.0f, false, 1f, 1f, 1f, 1f, 0, 1, true, 0.1f, 0.9f, 0.4f, 0.6f);
                getCtr().InfosPanelGO.GetComponent<InfosPanel>().ClickBack();
            }
        }


        /// <summary>
        /// Copies all four shared fields, including a null anonymous name or language, into the
        /// persisted data and saves it.
        /// </summary>
        private void PersistCurrentUser()
        {
            MyData myData = MyData.getMyData();
            myData.USR_usr_name = currentUser;
            myData.USR_usr_password = currentPassword;
            myData.ANONYMOUS_usr_name = anonymousUser;
            myData.USR_usr_lang  = currentLang;
            myData.saveMyData();
        }

        public Dictionary<string, object> getUSR()
        {
            // Returns null for a missing or empty user name, and otherwise a fresh dictionary with
            // the current name and password.
            if (currentUser == null || "".Equals(currentUser))
            {
                return null;
            }
            Dictionary<string, object> parms = new Dictionary<string, object>();
            parms.Add("usr_name", currentUser);
            parms.Add("usr_password", currentPassword);
            return parms;
        }

        /// <summary>
        /// Validates the form in order (password match, password complexity, then email format),
        /// showing a 4-second message and stopping at the first failure.
        /// </summary>
        public void sendRegister()
        {
            Debug.Log("sendRegister");
            string pwd, repeatPwd, email;
            string selectedLang;
            TMP_Dropdown dropDownLang = RegisterDropdownPreferredLanguageGO.GetComponent<TMP_Dropdown>();

            pwd = RegisterInputPasswordGO.GetComponent<TMP_InputField>().text;
            repeatPwd = RegisterInputRepeatPasswordGO.GetComponent<TMP_InputField>().text;
            if (!pwd.Equals(repeatPwd))
            {
                getCtr().animateBigMessage(MyTexts.inst().TextPasswordsNotIdentic, 4.0f, false, 1f, 1f, 1f, 1f, 0, 1, true, 0.1f, 0.9f, 0.4f, 0.6f);
                return;
            }
            if (!MyUtil.passwordComplexEnough(pwd))
            {
                getCtr().animateBigMessage(MyTexts.inst().TextPasswordTooEasy, 4.0f, false, 1f, 1f, 1f, 1f, 0, 1, true, 0.1f, 0.9f, 0.4f, 0.6f);
                return;
            }
            email = RegisterInputEmailGO.GetComponent<TMP_InputField>().text;
            if (!MyUtil.checkEmailFormat(email))
            {
                getCtr().animateBigMessage(MyTexts.inst().TextPasswordTooEasy, 4.0f, false, 1f, 1f, 1f, 1f, 0, 1, true, 0.1f, 0.9f, 0.4f, 0.6f);
                return;
            }

            selectedLang = dropDownLang.options[dropDownLang.value].text;
            // The text language switches to the chosen one before the server has answered.
            MyTexts.setLang(selectedLang);
            StartCoroutine(sendRegisterCOR(RegisterInputUserNameGO.GetComponent<TMP_InputField>().text, pwd, email, selectedLang));
        }

        // Start is called before the first frame update
        private void Start()
        {

        }

    }

}
