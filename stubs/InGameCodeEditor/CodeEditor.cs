// Stand-in for the third-party InGameCodeEditor asset, with the project's additions.
using TMPro;
using UnityEngine;

namespace InGameCodeEditor
{
    /// <summary>
    /// The code editor: its text lives in its input field. The project added static requests that
    /// the editor carries out on its next Update.
    /// </summary>
    public class CodeEditor : MonoBehaviour
    {
        // Line to highlight, counted from 0 (-1: none asked).
        public static int pleasehighlightline = -1;
        // Text to insert at the caret (null: none asked).
        public static string pleaseinsert;
        // Asks for the highlighting to be redone.
        public static bool pleaseupdate;

        [SerializeField] TMP_InputField inputField;

        // The highlighted line, counted from 0 (-1: none).
        public int highlightedline = -1;

        public TMP_InputField InputField
        {
            get
            {
                if (inputField == null)
                    inputField = gameObject.AddComponent<TMP_InputField>();
                return inputField;
            }
        }

        public string Text
        {
            get { return InputField.text; }
            set { InputField.text = value; }
        }

        void Update()
        {
            if (pleasehighlightline >= 0)
            {
                highlightedline = pleasehighlightline;
                pleasehighlightline = -1;
            }
            if (pleaseinsert != null)
            {
                string s = pleaseinsert;
                pleaseinsert = null;
                string t = InputField.text ?? "";
                int caret = Mathf.Clamp(InputField.caretPosition, 0, t.Length);
                InputField.text = t.Insert(caret, s);
                InputField.caretPosition = caret + s.Length;
            }
            // Nothing is drawn, so there is no highlighting to redo.
            pleaseupdate = false;
        }
    }
}
