/*
 * Implements code completion and syntax colouring for a TMP input field. Each processed frame,
 * Update rebuilds the coloured overlay text from prog. It then reads the identifier that ends at
 * the caret and lists the entries of the static words table that start with it. It also handles
 * Escape, Up, Down and Enter against that list. A frame is processed only while a navigation key
 * is held or while progchanged is above zero. The postocp and cptopos helpers convert between
 * line/column positions and flat text indices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class completion : MonoBehaviour
{
    public GameObject completionwindow = null;
    public TMP_Text complist;
    public TMP_Text help;
    public static bool complistison = false;
    /// <summary>
    /// Tick count in milliseconds before which Update keeps the completion window hidden; init sets
    /// it 500 ms ahead.
    /// </summary>
    private int inittime = 0;
    /// <summary>
    /// Indices into the word pairs of words, sorted by descending keyword length so tosyntaxrtf
    /// tries the longest keyword first; emptied by init so Update rebuilds it.
    /// </summary>
    private List<int> wordsbylength = new List<int>();
    /// <summary>
    /// Resets the startup delay, clears the hide flag set by hidew, drops the sorted index so it is
    /// rebuilt, and closes the window.
    /// </summary>
    public void init()
    {
        inittime = System.Environment.TickCount + 500;
        shide = false;
        wordsbylength = new List<int>();
        if (completionwindow)
        {
            completionwindow.SetActive(false);
        }
        complistison = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        init();
    }
    /// <summary>
    /// Pairs laid out flat: words[2k] is a completion keyword and words[2k+1] is the help text
    /// shown when that entry is selected.
    /// </summary>
    public static string[] words = null;
    private string keyw = "";
    string lastprog = "";
    RectTransform lastrecttransform;
    int lastcaretpos;
    int posxstartkeyword = 0;
    int posystartkeyword = 0;
    List<string> curkeywords = null;
    /// <summary>
    /// Index of the highlighted entry in curkeywords; Up/Down move it and it returns to 0 whenever
    /// the matched list changes.
    /// </summary>
    int compos = -1;
    /// <summary>
    /// Number of entries in the last built list, used as the upper bound for Down.
    /// </summary>
    static int nkw = -1;
    /// <summary>
    /// Flat position of a keyword start for which Escape dismissed the list, so the list stays
    /// closed while the caret is still on that same word.
    /// </summary>
    int dontshowforthispos = -1;
    /// <summary>
    /// Plain newline-joined text of the previous match list, compared each frame to detect a
    /// changed list.
    /// </summary>
    string lastbrutlist = "";
    bool updown = false;
    bool downdown = false;
    bool tabdown = false;

    /// <summary>
    /// Set by hidew and cleared only by init; while true, Update hides the window and stops after
    /// building the index.
    /// </summary>
    static bool shide = false;
    /// <summary>
    /// Each decrement grants one processed frame when no navigation key is held, so a value of 2
    /// gives two frames of completion updates.
    /// </summary>
    public static int progchanged = 0;
    public static bool pleaseinit=false;
    int pleaseactivateinputfield = 0;
    public TMP_InputField prog;
    List<int> pleaseupper = new List<int>();
    public TMP_InputField syntaxhl;
    /// <summary>
    /// Converts column x on line y to an index into prog.text by adding each earlier line's length
    /// plus one for its newline. For "ab\ncde", (1,1) gives 3+1 = 4, the 'd'. It returns -1 if the
    /// line does not exist or x is past the line end; x equal to the line length is accepted.
    /// </summary>
    int postocp(int x, int y)
    {
        int cp = 0;
        int curline = 0;
        string[] toparse = prog.text.Split('\n');
        for (curline = 0; curline < y && curline < toparse.Length; curline++)
        {
            cp += (toparse[curline].Length) + 1;
        }
        // The loop stops early when y is beyond the last line, leaving curline below y.
        if (curline != y) return (-1);
        if (curline >= toparse.Length) return (-1);
        if (x > toparse[curline].Length) return (-1);
        cp += x;
        return (cp);
    }
    /// <summary>
    /// Returns the character at a line/column position, or char 0 when postocp rejects the
    /// position.
    /// </summary>
    char getcharat(int x, int y)
    {
        char c = (char)0;
        int cp = postocp(x, y);
        if (cp >= 0) c = prog.text[cp];
        return (c);
    }
    /// <summary>
    /// Replaces one character in place; out-of-range positions leave the text unchanged.
    /// </summary>
    void setcharat(int x, int y, char newc)
    {
        int cp = postocp(x, y);
        if (cp >= 0) prog.text = prog.text.Substring(0, cp) + newc + prog.text.Substring(cp + 1);
    }
    void inscharat(int x, int y, char newc)
    {
        int cp = postocp(x, y);
        if (cp >= 0) prog.text = prog.text.Substring(0, cp) + newc + prog.text.Substring(cp);

    }
    void cptopos(int cp, out int x, out int y)
    {
        string[] toparse = prog.text.Split('\n');
        x = 0;
        y = 0;
        while (y < toparse.Length && cp > (toparse[y].Length))
        {
            cp -= (toparse[y].Length) + 1;
            y++;
        }
        // When cp runs past the last line the loop leaves y equal to the line count, and x stays
        // 0.
        if (y >= toparse.Length) return;
        if (cp > (toparse[y].Length))
        {
            x = 0;
            y = 0;
            return;
        }
        x = cp;
        return;
    }
    public static void hidew()
    {
        shide = true;
    }

    /// <summary>
    /// Builds the rich-text markup for the overlay from prog.text, one character or keyword at a
    /// time. Keywords outside strings and comments are wrapped in green. Other characters are
    /// coloured individually: digits orange, identifier characters purple, characters inside double
    /// quotes black and comment text olive. For "x = 5", x is purple, 5 is orange, and the spaces
    /// and '=' carry no tag.
    /// </summary>
    string tosyntaxrtf(string s)
    {
        bool instring = false;
        string rs = "";
        int i;
        bool incomment = false;
        bool instringchar = false;
        for (i = 0; i < prog.text.Length; i++)
        {
            // Double quotes outside a comment toggle the string state that keeps '#' from starting
            // a comment.
            if ((incomment == false) && (prog.text[i] == '"')) instringchar = instringchar ? false : true;
            if ((instringchar == false) && prog.text[i] == '#') incomment = true;
            // A newline ends the comment, and that newline itself is then emitted uncoloured.
            if ((incomment == true) && (prog.text[i] == '\n')) incomment = false;
            int j;
            for (j = 0; j < wordsbylength.Count; j++)
            {
                int k = 2 * wordsbylength[j];
                int zi;
                int h;
                string sk = "";
                // Only the leading run of identifier characters of each keyword is matched, so for
                // a keyword like "print(" only "print" is compared.
                for (zi = words[k].Length, h = 0; h < zi; h++)
                {
                    if ("0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ._".IndexOf(words[2 * wordsbylength[j]][h]) < 0) break;
                    sk += (words[2 * wordsbylength[j]][h]).ToString();
                }
                int keywl = sk.Length;
                if ((prog.text.Length - i) >= keywl && sk == prog.text.Substring(i, keywl))
                {
                    if (instring||incomment) break;
                    rs += "<color=#006000ff>";
                    rs += sk;
                    rs += "</color>";
                    // Skips the rest of the keyword; the loop's own i++ moves past its last
                    // character.
                    i += keywl - 1;
                    break;
                }
            }
            // Reached when no keyword matched, or when a match was suppressed because the text is
            // inside a string or comment.
            if (j == wordsbylength.Count || (incomment)||(instringchar))
            {
                bool isdigit = false;
                bool isvar = false;
                if (instring == false)
                {
                    if ("0123456789".IndexOf(prog.text[i]) >= 0)
                    {
                        isdigit = true;
                    }
                    else if ("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ._".IndexOf(prog.text[i]) >= 0)
                    {
                        isvar = true;
                    }
                }

                bool outofastring = false;
                // A closing quote ends the string, and outofastring stops that same quote from
                // reopening one at the check below.
                if ((instring) && (prog.text[i] == '"'))
                {
                    instring = false;
                    outofastring = true;
                }

                bool hascolor = false;
                if (incomment == false)
                {
                    if (instring) {
                        rs += "<color=#000000ff>";
                        hascolor = true;
                    }
                    if (isdigit){
                        rs += "<color=#c06000ff>";
                        hascolor = true;
                    } 
                    if (isvar)
                    {
                        rs += "<color=#8000ffff>";
                        hascolor = true;
                    }
                    // An opening quote is itself emitted uncoloured; the characters after it get
                    // the string colour.
                    if ((outofastring == false) && (instring == false) && (prog.text[i] == '"')) instring = true;
                }
                else
                {
                    rs += "<color=#404000ff>";
                    hascolor = true;
                }

                rs += prog.text[i].ToString();

                if (hascolor) rs += "</color>";
            }
        }
        return (rs);
    }
    /// <summary>
    /// Runs once per frame, in this order: startup and init handling, the key gate, index building,
    /// the hide flag, overlay colouring, uppercasing, then Escape, Down, Up and Enter. After that
    /// it extracts the word at the caret, filters words and places or hides the window.
    /// </summary>
    void Update()
    {
        if (System.Environment.TickCount < inittime)
        {
            if (completionwindow)
            {
                completionwindow.SetActive(false);
            }
            complistison = false;
        }
        if (pleaseinit == true)
        {
            pleaseinit = false;
            init();
        }

        // With no navigation key held, the arrow latches are reset and the frame continues only
        // while progchanged is positive, consuming one unit.
        if (
            (!Input.GetKey(KeyCode.DownArrow)) && (!Input.GetKey(KeyCode.UpArrow))
            && (!Input.GetKey(KeyCode.Escape))
            && (!Input.GetKey(KeyCode.Return))&&(!Input.GetKey(KeyCode.KeypadEnter))
            && (!Input.GetKey(KeyCode.Tab))
            )
        {
            downdown = false;
            updown = false;
            if (progchanged == 0) return;
            progchanged--;
        }

        // Fills wordsbylength with pair indices 0..n-1, then sorts it by descending keyword
        // length. The sort swaps the first out-of-order neighbours and restarts from the top. For
        // keyword lengths 5, 2, 5, indices [0,1,2] become [0,2,1].
        if (wordsbylength.Count == 0 && words != null) //dictionary creation (see tosyntaxrtf)
        {
            int i;
            for (i = 0; i < words.GetLength(0) / 2; i++)
            {
                wordsbylength.Add(i);
            }
            bool sorted = false;
            while (!sorted) //we start all over until no swap is needed
            {
                sorted = true;
                for (i = 0; i < (wordsbylength.Count) - 1; i++)
                {
                    if (words[2 * wordsbylength[i]].Length < words[2 * wordsbylength[i + 1]].Length) //the list is not sorted
                    {
                        int xint = wordsbylength[i];
                        wordsbylength[i] = wordsbylength[i + 1];
                        wordsbylength[i + 1] = xint;
                        sorted = false;
                        break;
                    }
                }
            }
        }


        if (shide)
        {
            if (completionwindow)
            {
                completionwindow.SetActive(false);
            }
            complistison = false;
            return;
        }

        if (syntaxhl)
        {
            // The overlay copies the text area's offsets so its coloured characters sit exactly
            // over the editable text.
            syntaxhl.text = tosyntaxrtf(prog.text);
            syntaxhl.textComponent.GetComponent<RectTransform>().offsetMin = prog.textComponent.GetComponent<RectTransform>().offsetMin;
            syntaxhl.textComponent.GetComponent<RectTransform>().offsetMax = prog.textComponent.GetComponent<RectTransform>().offsetMax;
        }
        if (this.help)
        {
            this.help.text = "";
        }

        // Uppercases the character at each queued flat index, then empties the queue and zeroes
        // the text and caret offsets.
        if (pleaseupper.Count > 0)
        {
            int k;
            for (k = 0; k < pleaseupper.Count; k++)
            {
                prog.text = prog.text.Substring(0, pleaseupper[k]) + (prog.text.Substring(pleaseupper[k], 1).ToUpper()) + prog.text.Substring(pleaseupper[k] + 1);
            }
            pleaseupper = new List<int>();

            prog.textComponent.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            prog.textComponent.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            GameObject gocaret = null;
            if (prog.transform.GetChild(0).Find("prog Input Caret"))
                gocaret = prog.transform.GetChild(0).Find("prog Input Caret").gameObject;
            if (gocaret)
            {
                gocaret.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
                gocaret.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            }
        }

        if (complist)
        {
            complist.text = "";
        }

        // Escape closes the list and restores the text saved on the last processed frame. It also
        // records the keyword start so the same word does not reopen the list.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (completionwindow)
            {
                completionwindow.SetActive(false);
            }
            complistison = false;
            dontshowforthispos = postocp(posxstartkeyword, posystartkeyword);
            prog.ActivateInputField();
            prog.text = lastprog;
            return;
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            if (complistison)
            {
                // Putting the caret back to where it was before the arrow press keeps the input
                // field's own arrow handling from moving it while the list is open.
                prog.caretPosition = lastcaretpos;
                if (downdown == false)
                {
                    if (compos < (nkw - 1))
                        compos++;
                    downdown = true;
                }
            }
        }
        else downdown = false;
        if (Input.GetKey(KeyCode.UpArrow))
        {
            if (complistison)
            {
                prog.caretPosition = lastcaretpos;
                if (updown == false)
                {
                    if (compos > 0)
                        compos--;
                }
                updown = true;
            }
        }
        else updown = false;
        // Enter restores the text and caret from before the key, which drops any newline the field
        // inserted. It then queues only the untyped rest of the chosen entry. With "pri" typed and
        // "print" chosen, "nt" is queued. The frame always ends here while Enter is held.
        if (Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.KeypadEnter)) {
            if (complistison) {
                iseditor.disablescriptwarning=1;
                prog.text = lastprog;
                prog.caretPosition = lastcaretpos;
                int kwl = keyw.Length;
                InGameCodeEditor.CodeEditor.pleaseinsert = curkeywords[compos].Substring(kwl);
                complist.text = "";
                if (completionwindow)
                {
                    completionwindow.SetActive(false);
                }
                complistison = false;
            }
            return;
        }
        keyw = "";
        // Saved each processed frame so Escape and Enter can undo what the input field did with
        // that key.
        lastprog = prog.text;
        lastcaretpos = prog.caretPosition;
        lastrecttransform = prog.textComponent.GetComponent<RectTransform>();
        int cx;
        int cy;
        cx = 0;
        cy = 0;
        cptopos(prog.caretPosition, out cx, out cy);
        posystartkeyword = cy;
        int j;
        // Walks left from the caret over letters, digits and dots to collect the partial word. On
        // "x = ra.ch" with the caret at column 9, keyw becomes "ra.ch" and its start column is 4.
        for (j = cx - 1; j >= 0; j--)
        {
            char c = getcharat(j, cy);
            if ("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz.".IndexOf(c) < 0) break;
            posxstartkeyword = j;
            keyw = c.ToString() + keyw;
        }
        if (dontshowforthispos == postocp(posxstartkeyword,cy)) return;
        dontshowforthispos = -1;
        curkeywords = new List<string>();
        if (keyw.Length > 0 && words != null)
        {
            string t = "";
            int wl = (words.Length / 2);
            int kwl = keyw.Length;
            int n = 0;
            string cs = "";
            for (j = 0; j < wl; j++)
            {
                if (words[2 * j].Length < kwl) continue;
                // Filters entries by case-insensitive prefix; an entry equal to the typed word
                // with the same case closes the list instead.
                if (string.Equals(keyw, words[2 * j].Substring(0, kwl), System.StringComparison.CurrentCultureIgnoreCase))
                {
                    if (words[2 * j] == keyw)
                    {
                        if (completionwindow)
                        {
                            completionwindow.SetActive(false);
                        }
                        complistison = false;
                        return;
                    }
                    // The entry at compos is highlighted and its help text shown.
                    if (compos == n)
                    {
                        if (this.help)
                        {
                            this.help.text = words[2 *j + 1];
                        }
                        t += "<color=#00c000ff>";
                    }
                    t += words[2 * j];
                    cs += words[2 * j];
                    curkeywords.Add(words[2 * j]);
                    if (compos == n)
                    {
                        t += "</color>";
                    }
                    cs += "\n";
                    t += "\n";
                    n++;
                }
            }
            nkw = n;
            if (t.Length > 0)
            {
                complist.text = t;
                if (lastbrutlist != cs)
                {
                    compos = 0;
                }
            }
            lastbrutlist = cs;
        }
        // The window is shown or kept only when it is already active or no arrow key is held.
        // Otherwise, and whenever the list is empty, control falls through to the hide block at
        // the end.
        if (((completionwindow.activeInHierarchy == true) || ((Input.GetKey(KeyCode.DownArrow) == false) && (Input.GetKey(KeyCode.UpArrow) == false))))
        {
            if (((complist != null)) && (complist.text.Length != 0))
            {
                if (complistison == true) return;
                int curpos = postocp(posxstartkeyword, cy);
                if (curpos < 0) return;
                // chary receives the x coordinate and charx the y coordinate of the keyword
                // start's bottom-left corner; the window is offset from that point by fixed
                // amounts.
                float chary = prog.textComponent.textInfo.characterInfo[curpos].bottomLeft.x;
                float charx = prog.textComponent.textInfo.characterInfo[curpos].bottomLeft.y;
                float complistxoffset = 250;
                float complistyoffset = 200;
                if (completionwindow)
                {
                    completionwindow.GetComponent<RectTransform>().localPosition = new Vector3(chary + complistxoffset, charx - (complistyoffset / 2) + prog.textComponent.GetComponent<RectTransform>().offsetMin.y, 0);
                }
                if (completionwindow)
                {
                    completionwindow.SetActive(true);
                }
                complistison = true;
                return;
            }
        }
        {
            if (completionwindow)
            {
                completionwindow.SetActive(false);
            }
            complistison = false;
        }
    }
    public void progchange()
    {

    }
}
