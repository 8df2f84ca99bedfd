/*
 * Manages keyboard focus in the login form. Each time the panel is enabled, it flags that the user
 * field should get focus, and OnGUI applies this on its next call. Tab moves focus through a fixed
 * cycle: user, password, stay-logged-in toggle, login, cancel, anonymous, register and back to
 * user. Shift reverses the cycle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LoginPanel : MonoBehaviour
{


  public GameObject InputUserGO;
  public GameObject InputPasswordGO;
  public GameObject ToggleStayLoggedInGO;
  public GameObject ButtonLoginGO;
  public GameObject ButtonCancelGO;
  public GameObject ButtonAnonymousGO;
  public GameObject ButtonRegisterGO;

  public GameObject DynTextMessageGO;

  public bool doSetFirstFocus;

  private void OnEnable()
  {
    // The flag is set on every enable, not only the first, so reopening the form puts focus back
    // on the user field.
    doSetFirstFocus = true;
  }


    void OnGUI()
    {

      if( doSetFirstFocus )
      {

        EventSystem.current.SetSelectedGameObject(InputUserGO);
        doSetFirstFocus = false;
      }



      if (Event.current.type == EventType.KeyDown)
      {

    KeyCode keyCode = Event.current.keyCode;
    bool shiftPressed = Event.current.shift;

        // Return and KeypadEnter move focus only from the two input fields; on the toggle and the
        // buttons, only Tab changes the selection.
        if( keyCode == KeyCode.Tab || keyCode == KeyCode.Return || keyCode == KeyCode.KeypadEnter )
        {

          EventSystem EventSystemCur = EventSystem.current;
          GameObject CurSelectedGameObject = EventSystemCur.currentSelectedGameObject;
          if( CurSelectedGameObject == InputUserGO )
          {
            // Shift with Tab or Enter on the user field wraps back to the register button, which
            // closes the cycle.
            EventSystemCur.SetSelectedGameObject(shiftPressed ? ButtonRegisterGO : InputPasswordGO );
          }

          else if( CurSelectedGameObject == InputPasswordGO )
          {
              EventSystemCur.SetSelectedGameObject(shiftPressed ? InputUserGO : ToggleStayLoggedInGO );
          }
          else if( CurSelectedGameObject == ToggleStayLoggedInGO )
          {
            if( keyCode == KeyCode.Tab )
            {
              EventSystemCur.SetSelectedGameObject(shiftPressed ? InputPasswordGO : ButtonLoginGO );
            }
          }
          else if( CurSelectedGameObject == ButtonLoginGO )
          {
            if( keyCode == KeyCode.Tab )
            {
              EventSystemCur.SetSelectedGameObject(shiftPressed ? ToggleStayLoggedInGO : ButtonCancelGO );
            }
          }
          else if( CurSelectedGameObject == ButtonCancelGO )
          {
            if( keyCode == KeyCode.Tab )
            {
              EventSystemCur.SetSelectedGameObject(shiftPressed ? ButtonLoginGO : ButtonAnonymousGO );
            }
          }
          else if( CurSelectedGameObject == ButtonAnonymousGO )
          {
            if( keyCode == KeyCode.Tab )
            {
              EventSystemCur.SetSelectedGameObject(shiftPressed ? ButtonCancelGO : ButtonRegisterGO );
            }
          }
          else if( CurSelectedGameObject == ButtonRegisterGO )
          {
            if( keyCode == KeyCode.Tab )
            {
              EventSystemCur.SetSelectedGameObject(shiftPressed ? ButtonAnonymousGO : InputUserGO );
            }
          }
        }

      }

    }




}
