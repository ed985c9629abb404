/*
 * Tracks the objects that carry an msystem component, directly or on an ancestor, while they
 * overlap this object's trigger, and keeps each one's distance from this object's origin in a list
 * kept parallel to incontact. Trigger enter and stay events add an entry or refresh its distance,
 * and exit events remove it. getshortest then picks the nearest entry and reads the colour of its
 * material. The top of this object's own hierarchy, found in Start, is excluded so the sensor
 * never reports its own body.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class colorsensor : MonoBehaviour
{
    public GameObject root;

    // Start is called before the first frame update
    void Start()
    {
        // Walks up the parents to the topmost transform; addtolist and removefromlist ignore any
        // contact that resolves to this object.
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
    /// Climbs from the hit object to the nearest ancestor with msystem, so several child colliders
    /// of one body share a single entry; objects with no such ancestor are dropped. A known entry
    /// only has its distance overwritten, which keeps incontact and distances the same length and
    /// aligned by index.
    /// </summary>
    private void addtolist(ref List<GameObject> l, GameObject o, float distance) {
        if(o.GetComponent<msystem>() == null) {
            GameObject p = o;
            while(p.GetComponent<msystem>() == null && p.transform.parent != null) {
                p = p.transform.parent.gameObject;
            }
            if(p.GetComponent<msystem>() == null) {
                return;
            }
            o = p;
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
        // i equals l.Count only when the loop found no match.
        if(i==l.Count) {
            l.Add(o);
            distances.Add(distance);
        }
    }

    /// <summary>
    /// Resolves the object to the same msystem ancestor that addtolist used, so an exit event
    /// removes the entry its enter event created, together with the distance at the same index.
    /// </summary>
    private void removefromlist(ref List<GameObject> l, GameObject o) {
        if(o.GetComponent<msystem>() == null) {
            GameObject p = o;
            while(p.GetComponent<msystem>() == null && p.transform.parent != null) {
                p = p.transform.parent.gameObject;
            }
            if(p.GetComponent<msystem>() == null) {
                return;
            }
            o = p;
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

    public bool getshortest(out float dist, out float r, out float g, out float b) {
        r = 0;
        g = 0;
        b = 0;
        bool gotone = false;
        int ind = -1;
        // Linear scan for the minimum distance; with an empty incontact, gotone stays false and
        // ind stays -1.
        dist = 10000000000000.0f;
        for(int i=0; i < incontact.Count; i++) {
            if(!gotone) {
                dist = distances[i];
                gotone = true;
                ind = i;
            }
            else {
                if(distances[i] < dist) {
                    dist = distances[i];
                    ind = i;
                }
            }
        }
        // Divides by the x scale only; for example, a distance of 2 with a scale x of 0.5 gives 4.
        dist = dist/this.gameObject.transform.localScale.x;
        if(gotone) {
            // The colour is read from the Renderer on the resolved msystem object, not on the
            // child collider that was hit; r, g and b stay 0 if that object has no renderer or
            // material.
            Renderer rend = incontact[ind].GetComponent<Renderer>();
           	if(rend) {
                Material m = rend.material;
                if(m) {
                    r = m.GetColor("_Color").r;
                    g = m.GetColor("_Color").g;
                    b = m.GetColor("_Color").b;
                }
            }
        }
        return gotone;
    }    

    public List<GameObject> incontact = new List<GameObject>();
    public List<float> distances = new List<float>();
    
    void OnTriggerStay(Collider other)
    {
        // World position of this object's origin; ClosestPoint returns that same point when it
        // lies inside the other collider, which gives a distance of 0.
        Vector3 pos = this.gameObject.transform.TransformPoint(new Vector3(0,0,0));
        Vector3 closest = other.ClosestPoint(pos);
        float distance = Vector3.Distance(pos,closest);
        // A zero distance is stored as 1000, so a collider that encloses the origin ranks as far
        // away in getshortest.
        if(distance == 0) {
            distance = 1000;
        }
        addtolist(ref incontact,other.gameObject, distance);
    }


        /// <summary>
        /// Takes the same measurement as OnTriggerStay, so an entry exists from the first frame of
        /// contact.
        /// </summary>
        void OnTriggerEnter(Collider other)
    {
        Vector3 pos = this.gameObject.transform.TransformPoint(new Vector3(0,0,0));
        Vector3 closest = other.ClosestPoint(pos);
        float distance = Vector3.Distance(pos,closest);
        if(distance == 0) {
            distance = 1000;
        }
        addtolist(ref incontact,other.gameObject, distance);
    }

    void OnTriggerExit(Collider other)
    {
        removefromlist(ref incontact,other.gameObject);
    }
}
