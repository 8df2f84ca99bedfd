/*
 * Handles keyboard focus for the registration form. When the panel is enabled, the user-name field
 * gets focus on the next GUI pass. Tab, Enter or Return move focus forward through a fixed ring of
 * fields and buttons, and Shift moves it backward.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RegisterPanel : MonoBehaviour
{
    public GameObject InputUserNameGO;
    public GameObject InputPasswordGO;
    public GameObject InputRepeatPasswordGO;
    public GameObject InputEmailGO;
    public GameObject DropdownLanguageGO;
    public GameObject ButtonRegisterGO;
    public GameObject ButtonCancelGO;

    /// <summary>
    /// Set in OnEnable and cleared after the first OnGUI pass, so the first focus is placed once
    /// each time the panel is enabled.
    /// </summary>
    public bool doSetFirstFocus;

    private void OnEnable()
    {
        this.doSetFirstFocus = true;
    }

    private void OnGUI()
    {
        if (doSetFirstFocus)
        {
            EventSystem.current.SetSelectedGameObject(this.InputUserNameGO);
            this.doSetFirstFocus = false;
        }

        // Reacts on key release only. The ring order is user name, password, repeat password,
        // email, language, register, cancel, then back to user name. A selection outside the ring
        // is ignored.
        if (Event.current.type == EventType.KeyUp)
        {
            KeyCode key = Event.current.keyCode;
            bool shift = Event.current.shift;
            switch (key)
            {
                case KeyCode.Tab:
                case KeyCode.KeypadEnter:
                case KeyCode.Return:
                    EventSystem system = EventSystem.current;
                    GameObject currSelGO = system.currentSelectedGameObject;
                    if (currSelGO == this.InputUserNameGO)
                    {
                        system.SetSelectedGameObject(shift ? this.ButtonCancelGO : this.InputPasswordGO);
                    }
                    else if (currSelGO == this.InputPasswordGO)
                    {
                        system.SetSelectedGameObject(shift ? this.InputUserNameGO : this.InputRepeatPasswordGO);
                    }
                    else if (currSelGO == this.InputRepeatPasswordGO)
                    {
                        system.SetSelectedGameObject(shift ? this.InputPasswordGO : this.InputEmailGO);
                    }
                    else if (currSelGO == this.InputEmailGO)
                    {
                        system.SetSelectedGameObject(shift ? this.InputRepeatPasswordGO : this.DropdownLanguageGO);
                    }
                    else if (currSelGO == this.DropdownLanguageGO)
                    {
                        system.SetSelectedGameObject(shift ? this.InputEmailGO : this.ButtonRegisterGO);
                    }
                    else if (currSelGO == this.ButtonRegisterGO)
                    {
                        // On the two buttons only Tab moves focus; Enter or Return there leave the
                        // selection where it is.
                        if (key == KeyCode.Tab)
                        {
                            system.SetSelectedGameObject(shift ? this.DropdownLanguageGO : this.ButtonCancelGO);
                        }
                    }
                    else if (currSelGO == this.ButtonCancelGO)
                    {
                        if (key == KeyCode.Tab)
                        {
                            system.SetSelectedGameObject(shift ? this.ButtonRegisterGO : this.InputUserNameGO);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

    }
}
