using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Header of one group of rows in the property inspector: its title and the button that opens or
/// closes the group. props shows the group's rows only while opened is set.
/// </summary>
public class inspectorgroup : MonoBehaviour
{
    public bool opened;
    public Button openclose;
    public Text title;

    public void toggle()
    {
        opened = !opened;
    }
}
