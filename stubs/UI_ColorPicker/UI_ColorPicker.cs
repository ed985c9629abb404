// Stand-in for the third-party UI_ColorPicker asset: the colour picker dialog.
using System;
using UnityEngine;

/// <summary>The colour picker: Display opens it on a colour with its callbacks.</summary>
public static class UI_ColorPicker
{
    public static bool shown;
    public static Color32 color;
    public static bool showalpha, quantize;
    // Called with the chosen colour when the picker closes, with each colour while choosing, and on cancel.
    public static Action<Color32> onchosen, onchanging;
    public static Action oncancel;

    public static void Display(Color32 color, bool showAlpha, bool quantize, Action<Color32> onChosen, Action<Color32> onChanging, Action onCancel)
    {
        shown = true;
        UI_ColorPicker.color = color;
        showalpha = showAlpha;
        UI_ColorPicker.quantize = quantize;
        onchosen = onChosen;
        onchanging = onChanging;
        oncancel = onCancel;
    }
}
