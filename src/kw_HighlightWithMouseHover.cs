/*
 * Forwards mouse hover to a kw_HighlightableObject on the same object, sending Highlight each
 * frame the pointer is over it and DeleteHighlight on exit, and does nothing when that component
 * is absent.
 */
using UnityEngine;
using kw;

public class kw_HighlightWithMouseHover : MonoBehaviour


{
    private void OnMouseOver()
    {
        if (HasHighlightScript())
        {
            SendMessage("Highlight");
        }
    }

    private void OnMouseExit()
    {
        if (HasHighlightScript())
        {
            SendMessage("DeleteHighlight");
        }
    }

    

    private bool HasHighlightScript()
    {
        return GetComponent<kw_HighlightableObject>() != null;
    }
}
