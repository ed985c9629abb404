using UnityEngine;

public class scratchhidepanel : MonoBehaviour
{
    void Start()
    {
        
    }

    
    void Update()
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        if(group == null)
        {
            group = gameObject.AddComponent<CanvasGroup>();
        }
        // TickCount is milliseconds; unchecked subtraction keeps the gap right across wraparound.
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
