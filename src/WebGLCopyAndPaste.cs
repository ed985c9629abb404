/*
 * Carries clipboard copy and paste between the browser page and the focused InputField. Outside
 * the editor, Start registers this object's name with the GetClipboard and ReceivePaste callback
 * names. GetClipboard replays the key on the selected field, then sends Unity's copy buffer out.
 * ReceivePaste writes incoming text into that buffer, so a later paste in a field uses it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WebGLCopyAndPasteAPI
{
    public static void Init(string objectName, string cutCopyCallbackFuncName, string pasteCallbackFuncName)
    {
    }
 
    public static void PassCopyToBrowser(string str)
    {
    }
}
 
public class WebGLCopyAndPaste : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (!Application.isEditor)
        {
            WebGLCopyAndPasteAPI.Init(this.name, "GetClipboard", "ReceivePaste");
        }
    }
 
    private void SendKey(string baseKey)
    {
        // In Event.KeyboardEvent strings "%" means Command/Windows and "^" means Control, so a key
        // such as "c" is sent in both forms.
        string keycodeLeftSuper = "%" + baseKey;
        string keycodeRightSuper = "^" + baseKey;
 
        GameObject obj = EventSystem.current.currentSelectedGameObject;
        // With nothing selected no key is replayed, but GetClipboard still passes the current
        // buffer.
        if (obj == null)
        {
            return;
        }
 
        var input = obj.GetComponent<InputField>();
        if (input != null)
        {
            input.ProcessEvent(Event.KeyboardEvent(keycodeRightSuper));
            input.ProcessEvent(Event.KeyboardEvent(keycodeLeftSuper));
        }
    }
 
    public void GetClipboard(string key)
    {
        SendKey(key);
 
        // Runs after SendKey so that a copy or cut on the field has already updated
        // systemCopyBuffer.
        WebGLCopyAndPasteAPI.PassCopyToBrowser(GUIUtility.systemCopyBuffer);
    }
 
    public void ReceivePaste(string str)
    {
        // str has real clipboard data.
        GUIUtility.systemCopyBuffer = str;
    }
}
