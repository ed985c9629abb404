using UnityEngine;

public class scratchhidepanel : MonoBehaviour
{
    void Start()
    {
        
    }

    
    void Update()
    {
        // TickCount is milliseconds; unchecked subtraction keeps the gap right across wraparound.
        if(System.Environment.TickCount - talsaromain.openscratchtime > 1000)
        {
            gameObject.SetActive(true);
        }
        else 
        {
            gameObject.SetActive(false);
        }
    }
}
