/*
 * Measures a distance every frame by casting a ray from gref1 toward gref2, limited to 40 units
 * and to the layers in layermask. A hit stores hit.distance × 10 truncated, so 12.34 becomes 123.
 * A miss or a missing reference stores 400, the value the 40-unit limit would give.
 */
using UnityEngine;

public class Angelanddemonussensor : MonoBehaviour
{
    public int distance;
    public GameObject gref1;
    public GameObject gref2;
    public int layermask;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (gref1 != null && gref2 != null)
        {
            Vector3 fwdfrom = gref1.transform.position;
            RaycastHit hit;
            Vector3 fwd = (gref2.transform.position - gref1.transform.position).normalized;

            Debug.DrawLine(gref1.transform.position, gref2.transform.position, Color.red);
            if (Physics.Raycast(fwdfrom, fwd, out hit, 40, layermask))
            {
                distance = (int)(hit.distance * 10.0f);
            }
            else
            {
                distance = 400;
            }
        }
        else
        {
            distance = 400;
        }
    }
}
