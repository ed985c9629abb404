/*
 * Plays the particle effect and deactivates object_to_destroy the first time this body touches an
 * object tagged "sky"; destroyed blocks repeats and is also set from CarCrontrol.
 */
using UnityEngine;

public class Destruction : MonoBehaviour
{

    // Information
    public ParticleSystem explode;
    public bool destroyed;
    public GameObject object_to_destroy;

    // Collision avec le ciel
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "sky" && destroyed == false)
        {
            explode.Play();
            object_to_destroy.SetActive(false);
            destroyed = true;
        }

    }
}
