// Stand-in for the HSVPicker asset's ColorPicker component (not the real asset; its other files are in
// src/Assets/HSVPicker): only what the game's scripts call. Nothing is drawn; the colour is kept.
using UnityEngine;
using UnityEngine.Events;

public class ColorPicker : MonoBehaviour
{
    private Color _color = Color.red;

    public UnityEvent<Color> onValueChanged = new UnityEvent<Color>();

    // Setting a different colour fires onValueChanged.
    public Color CurrentColor
    {
        get => _color;
        set
        {
            if (_color == value) return;
            _color = value;
            onValueChanged.Invoke(_color);
        }
    }

    // Sets the colour and fires onValueChanged (also when it is the same colour).
    public void AssignColor(Color color)
    {
        _color = color;
        onValueChanged.Invoke(_color);
    }
}
