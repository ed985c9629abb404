// Stand-in for the third-party EasyMessageBox asset: the message box, its buttons and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using XenStudio.UI;

namespace XenStudio.UI
{
    public enum Buttons { Button1, Button2, Button3 }
    public enum InAnimationTypes { Popup }
    public enum OutAnimationTypes { None }
    public enum MessageLayout { Horizontal }
    public enum MultipleCallBehaviours { ShowNewInstance }
    public enum DragTypes { TitleOnly }
    public enum MessageMenuFontSizeTypes { NotScalable }
}

/// <summary>
/// The message box. Show opens a box with its texts and buttons; pressing a button (here a test
/// or the Player, through press) closes the box and runs that button's action.
/// </summary>
// In the global namespace: its callers name it without importing XenStudio.UI.
public static class EasyMessageBox
{
    /// <summary>An open box: a button is shown for each text given, in order.</summary>
    public class Box
    {
        public string message, title;
        public List<string> buttons = new List<string>();
        public List<Action> actions = new List<Action>();
        // The two input fields: their placeholders, what was typed, and who gets it on the first button.
        public string input1placeholder, input2placeholder;
        public string input1 = "", input2 = "";
        public Action<string, string> inputaction;
    }

    // Each call opens a new box (MultipleCallBehaviours.ShowNewInstance); the newest is last.
    public static List<Box> boxes = new List<Box>();

    public static void Show(string message, Sprite messageicon = null, string title = null, Sprite titleicon = null,
        bool closebutton = false, Action closeaction = null,
        string Button1 = null, Action Action1 = null, Sprite button1icon = null,
        string Button2 = null, Action Action2 = null, Sprite button2icon = null,
        string Button3 = null, Action Action3 = null, Sprite button3icon = null,
        Sprite background = null, bool hideinput2 = false,
        string input1placeholder = null, string input2placeholder = null, Action<string, string> inputaction = null,
        Buttons defaultbutton = Buttons.Button1, InAnimationTypes inanimation = InAnimationTypes.Popup,
        float? inanimationtime = null, float? inanimationdelay = null,
        OutAnimationTypes outanimation = OutAnimationTypes.None, float? outanimationtime = null,
        MessageLayout layout = MessageLayout.Horizontal, MultipleCallBehaviours multiplecalls = MultipleCallBehaviours.ShowNewInstance,
        DragTypes drag = DragTypes.TitleOnly, MessageMenuFontSizeTypes fontsize = MessageMenuFontSizeTypes.NotScalable,
        string endstr = null, Action endAction = null, string canstr = null)
    {
        Box b = new Box { message = message, title = title, input1placeholder = input1placeholder, input2placeholder = input2placeholder, inputaction = inputaction };
        addbutton(b, Button1, Action1);
        addbutton(b, Button2, Action2);
        addbutton(b, Button3, Action3);
        // The confirm / cancel pair: the confirm button runs endAction, the cancel one only closes.
        addbutton(b, endstr, endAction);
        addbutton(b, canstr, null);
        boxes.Add(b);
    }

    static void addbutton(Box b, string text, Action action)
    {
        if (text == null)
            return;
        b.buttons.Add(text);
        b.actions.Add(action);
    }

    // Stand-in: presses the button with this index (0 is the first shown) on the newest box;
    // false when there is no such box or button.
    public static bool press(int button)
    {
        if (boxes.Count == 0)
            return false;
        Box b = boxes[boxes.Count - 1];
        if (button < 0 || button >= b.buttons.Count)
            return false;
        boxes.Remove(b);
        if (button == 0 && b.inputaction != null)
            b.inputaction(b.input1, b.input2);
        if (b.actions[button] != null)
            b.actions[button]();
        return true;
    }

    // Stand-in: presses the newest box's button that shows this text.
    public static bool press(string text)
    {
        if (boxes.Count == 0)
            return false;
        return press(boxes[boxes.Count - 1].buttons.IndexOf(text));
    }
}
