/*
 * Tracks overlapping msystem objects the same way colorsensor does, but reports only the nearest
 * distance. It differs in two ways: msystem must be on the collider's own GameObject, with no
 * ancestor search, and a zero distance is stored unchanged. Trigger enter and stay events keep
 * incontact and distances aligned by index, exit events remove entries, and getshortest reads the
 * minimum.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class irsensor : MonoBehaviour
{
    public GameObject root;

    // Start is called before the first frame update
    void Start()
    {
        root = this.gameObject;
        while(root.transform.parent != null) {
            root = root.transform.parent.gameObject;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Checks only the collider's own GameObject for msystem; a collider on a child of such an
    /// object is ignored.
    /// </summary>
    private void addtolist(ref List<GameObject> l, GameObject o, float distance) {
        if(o.GetComponent<msystem>() == null) {
            return;
        }
        if(o == root) {
            return;
        }
        int i;
        for(i=0; i<l.Count; i++) {
            if(l[i] == o) {
                distances[i] = distance;
                break;
            }
        }
        if(i==l.Count) {
            l.Add(o);
            distances.Add(distance);
        }
    }

    /// <summary>
    /// Applies the same filter as addtolist, so removals match the entries that were added.
    /// </summary>
    private void removefromlist(ref List<GameObject> l, GameObject o) {
        if(o.GetComponent<msystem>() == null) {
            return;
        }
        if(o == root) {
            return;
        }
        for(int i=0; i<l.Count; i++) {
            if(l[i] == o) {
                l.RemoveAt(i);
                distances.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Returns false when nothing is in contact, with dist set to the large initial value divided
    /// by the x scale. Otherwise it returns the minimum distance in local units; for example,
    /// distances 3 and 1.5 with a scale x of 2 give 0.75.
    /// </summary>
    public bool getshortest(out float dist) {
        bool gotone = false;
        dist = 10000000000000.0f;
        for(int i=0; i < incontact.Count; i++) {
            if(!gotone) {
                dist = distances[i];
                gotone = true;
            }
            else {
                dist = Math.Min(dist,distances[i]);
            }
        }
        dist = dist/this.gameObject.transform.localScale.x;
        return gotone;
    }    

    public List<GameObject> incontact = new List<GameObject>();
    public List<float> distances = new List<float>();
    
    void OnTriggerStay(Collider other)
    {
        Vector3 pos = this.gameObject.transform.TransformPoint(new Vector3(0,0,0));
        Vector3 closest = other.ClosestPoint(pos);
        // A collider that encloses this object's origin yields a distance of 0 here, and that
        // becomes the nearest reading.
        float distance = Vector3.Distance(pos,closest);
        addtolist(ref incontact,other.gameObject, distance);
    }


        void OnTriggerEnter(Collider other)
    {
        Vector3 pos = this.gameObject.transform.TransformPoint(new Vector3(0,0,0));
        Vector3 closest = other.ClosestPoint(pos);
        float distance = Vector3.Distance(pos,closest);
        addtolist(ref incontact,other.gameObject,distance);
    }

    void OnTriggerExit(Collider other)
    {
        removefromlist(ref incontact,other.gameObject);
    }
}
