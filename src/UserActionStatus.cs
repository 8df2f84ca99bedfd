using UnityEngine;

/// <summary>
/// What the player did with the mouse in the current frame; the controller clears it every frame
/// and the games read it in refresh.
/// </summary>
public class UserActionStatus
{
    public enum MOUSE_STATUS
    {
        NOTHING,
        MOUSE_DOWN_NOTHING,
        MOUSE_DOWN_PLAY_FIELD,
        MOUSE_DOWN_CHOOSE_STRIPE,
        MOUSE_UP_NOTHING,
        MOUSE_UP_PLAY_FIELD,
        MOUSE_UP_CHOOSE_STRIPE,
        FINGER2_DOWN_PLAY_FIELD
    }

    public static readonly Vector2Int PLAY_FIELD_NOTHING = new Vector2Int(int.MinValue, int.MinValue);

    public MOUSE_STATUS mouseStatus = MOUSE_STATUS.NOTHING;
    public int clickedValue = int.MinValue;
    public Vector2Int clickedPlayField = PLAY_FIELD_NOTHING;

    public void clear()
    {
        mouseStatus = MOUSE_STATUS.NOTHING;
        clickedValue = int.MinValue;
        clickedPlayField = PLAY_FIELD_NOTHING;
    }
}
