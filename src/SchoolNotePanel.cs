/*
 * End-of-game rating panel. The player picks a note from 0 to 5, which lights the star buttons up
 * to that note and shows its text. Confirming hides the panel content, shows a thank-you message
 * in the note's colour, sends the note through the controller's network communicator and then logs
 * out. Declining shows a farewell message and starts the logout with a three-second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class SchoolNotePanel : MonoBehaviour
{
    public GameObject ObjectContainerGO;
    public GameObject ArithmeticConstructorGameControllerGO;
    private ArithmeticConstructorGameController ctrl;
    public GameObject TextNoteUsInFivePointScaleGO;
    public GameObject[] ButtonNoteGoArr;
    public GameObject TextTheNoteGO;
    private TextMeshProUGUI TextTheNote;
    public GameObject ButtonNoteItGO;
    public GameObject TextNoteItGO;
    private TextMeshProUGUI TextNoteIt;
    public GameObject TextDontWantToNoteGO;
    private TextMeshProUGUI TextDontWantToNote;

    /// <summary>
    /// One colour per note from 0 to 5, indexed by chosenNote for the thank-you message.
    /// </summary>
    private Color[] NoteColors = { new Color(0.5f, 0.0f, 0.0f), new Color(1.0f, 0.25f, 0.25f), new Color(0.9f, 0.6f, 0.25f), new Color(1.0f, 1.0f, 0.0f), new Color(0.6f, 0.8f, 0.25f), new Color(0.25f, 1.0f, 0.25f) };

    private int chosenNote = 0;

    /// <summary>
    /// Unlit stars are black at about 40 % opacity; lit stars are opaque white.
    /// </summary>
    private Color StarColorPassiv = new Color(0, 0, 0, 100.0f / 255.0f);
    private Color StarColorActiv = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    public int getChosenNote()
    {
        return this.chosenNote;
    }

    // Start is called before the first frame update
    void Start()
    {
        this.ctrl = ArithmeticConstructorGameControllerGO.GetComponent<ArithmeticConstructorGameController>();

        Debug.Log("STARTING SCHOOL NOTE");

        this.TextNoteUsInFivePointScaleGO.GetComponent<TextMeshProUGUI>().text = MyTexts.inst().TextNoteUsInFivePointScale;

        this.TextNoteIt = this.TextNoteItGO.GetComponent<TextMeshProUGUI>();
        this.TextNoteIt.text = MyTexts.inst().TextNoteIt;
        // The confirm button stays hidden until a note is chosen.
        this.ButtonNoteItGO.SetActive(false);

        this.TextDontWantToNote = this.TextDontWantToNoteGO.GetComponent<TextMeshProUGUI>();
        this.TextDontWantToNote.text = MyTexts.inst().TextDontWantToNote;

        this.TextTheNote = this.TextTheNoteGO.gameObject.GetComponent<TextMeshProUGUI>();
        this.TextTheNote.text = "";
    }

    public void ClickNote0()
    {
        this.DoChooseTheNote(0);
    }
    public void ClickNote1()
    {
        this.DoChooseTheNote(1);
    }

    public void ClickNote2()
    {
        this.DoChooseTheNote(2);
    }

    public void ClickNote3()
    {
        this.DoChooseTheNote(3);
    }

    public void ClickNote4()
    {
        this.DoChooseTheNote(4);
    }

    public void ClickNote5()
    {
        this.DoChooseTheNote(5);
    }

    /// <summary>
    /// Button 0 is never recoloured; buttons from index 1 up are lit when their index is at most
    /// the note. Example with six buttons and note 3: buttons 1 to 3 are lit, 4 and 5 are not.
    /// </summary>
    public void DoChooseTheNote(int note)
    {
        this.chosenNote = note;
        this.TextTheNote.text = MyTexts.inst().TextTheNoteArr[note];

        for (int i = 1; i < this.ButtonNoteGoArr.Length; i++)
        {
            Color newColor = this.StarColorPassiv;
            if (i <= note)
            {
                newColor = this.StarColorActiv;
            }
            this.ButtonNoteGoArr[i].GetComponent<UnityEngine.UI.Image>().color = newColor;
        }

        this.ButtonNoteItGO.SetActive(true);
    }

    public void ClickNoteIt()
    {
        ObjectContainerGO.SetActive(false);
        Color color = this.NoteColors[this.chosenNote];
        this.ctrl.animateBigMessage("<b>" + MyTexts.inst().TextThankYouVeryMuchForYourNote + "</b>", color, 5.0f, 0, 1, true);
        // The logout is delayed by 3 s, counted from before the network call, so the message stays
        // readable.
        this.StartCoroutine(this.WriteNoteThenLogLogoutThenLogout(this.chosenNote, 3.0f));
    }

    public void ClickDontWantToNote()
    {
        this.ctrl.animateBigMessage(MyTexts.inst().TextThanksForPlaying, 3.0f, false, 1.0f, 1.0f, 1.0f, 1.0f, 0, 1, true, 0.1f, 0.9f, 0.4f, 0.6f);
        StartCoroutine(ctrl.LogLogout(3.0f, true));
    }

    /// <summary>
    /// Polls the request every 0.3 s while it is still sending; any other status ends the wait,
    /// success or not. Logout then starts after whatever part of sec is left. Example: sec 3 and a
    /// call taking 1.2 s give a 1.8 s delay; a call taking 4 s gives 0.
    /// </summary>
    private IEnumerator WriteNoteThenLogLogoutThenLogout(int note, float sec = 0f)
    {
        double t0 = MyUtil.TimeInSec();
        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("note", note);
        var nc = ctrl.getNetComm();
        var hd = nc.callRemoteFunction("note_app", args);
        //  WAIT FOR NETWORK
        while (nc.getStatus(hd) == NetCommunicator.COMM_STATUS.SENDING)
        {
            yield return new WaitForSeconds(0.3f);
        }
        double t1 = MyUtil.TimeInSec();
        StartCoroutine(ctrl.LogLogout(Mathf.Max(0, sec - (float)(t1 - t0)), true));
    }

    /// <summary>
    /// Waits sec seconds, then loads the EndScreen scene.
    /// </summary>
    public IEnumerator DoQuitInNSec(float sec)
    {
        yield return new WaitForSeconds(sec);
        SceneManager.LoadScene("EndScreen");
    }

    // Update is called once per frame
    void Update()
    {
    }
}
