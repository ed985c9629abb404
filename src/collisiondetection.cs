using UnityEngine;

public class collisiondetection : MonoBehaviour
{
    public int collision;

    // Use this for initialization
    void Start() {
		
	}
	
	// Update is called once per frame
	void Update() {
		
	}

    /// <summary>
    /// Only a collision with the object named exactly "(vup#1)mBot.a" sets the flag; renaming that
    /// object stops the flag from changing.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name == "(vup#1)mBot.a")
        {
            collision = 1;
        }
    }

    /// <summary>
    /// Resets to 0 on the first exit, even if other contacts with the same object remain.
    /// </summary>
    void OnCollisionExit(Collision col)
    {
        if (col.gameObject.name == "(vup#1)mBot.a")
        {
            collision = 0;
        }
    }
}
