/*
 * Works as a trigger sensor. Unity's trigger callbacks set or clear colision and collisionavec,
 * and Update then shows capteur_vrai or capteur_faux to match colision on every frame. When
 * objet_a_tester is empty, any collider counts; otherwise only the listed objects do.
 */
using UnityEngine;
using UnityEngine.UI;


public class capteur : MonoBehaviour
{
    public string collisionavec = "";
    public bool colision;
    public GameObject capteur_vrai;
    public GameObject capteur_faux;
    public GameObject[] objet_a_tester;

    void OnTriggerEnter(Collider other){
        if (objet_a_tester.Length == 0)
        {
            collisionavec = other.gameObject.name;
            colision = true;
            return;
        }

        // Objects are matched by reference, not by name, and a collider that matches nothing
        // leaves the current state unchanged.
        for (int i = 0; i<objet_a_tester.Length; i++)
        {
            if (other.gameObject == objet_a_tester[i])
            {
                collisionavec = other.gameObject.name;
                colision = true;
            }
        }
     }


        void OnTriggerExit(Collider other)
    {
        // With an empty list, any collider that leaves clears the state, even if another collider
        // is still inside.
        if (objet_a_tester.Length == 0)
        {
            collisionavec = "";
            colision = false;
            return;
        }

        for (int i = 0; i<objet_a_tester.Length; i++)
        {
            if (other.gameObject == objet_a_tester[i])
            {
                collisionavec = "";
                colision = false;
            }
        }
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {  
        if (colision)
        {
            capteur_vrai.SetActive(true);
            capteur_faux.SetActive(false);
        }
        else
        {
            capteur_faux.SetActive(true);
            capteur_vrai.SetActive(false);
        }
    }
}
