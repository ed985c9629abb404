/*
 * Keeps the panel invisible and click-through until more than 1000 ms of TickCount have passed
 * since talsaromain.openscratchtime.
 */
using UnityEngine;

public class scratchhidepanel : MonoBehaviour
{
    CanvasGroup group;

    void Start()
    {
        group = GetComponent<CanvasGroup>();
        // Adds a CanvasGroup when none exists, so Update always has one to set.
        if(group == null)
        {
            group = gameObject.AddComponent<CanvasGroup>();
        }
    }

    
    void Update()
    {
        if(System.Environment.TickCount - talsaromain.openscratchtime > 1000)
        {
            group.alpha = 1f;
            group.blocksRaycasts = true;
        }
        else 
        {
            group.alpha = 0f;
            group.blocksRaycasts = false;
        }
    }
}
