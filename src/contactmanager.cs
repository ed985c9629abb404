/*
 * Tracks which objects carrying an msystem touch this object's trigger, crediting each collider to
 * its nearest msystem owner. OnTriggerEnter adds that owner to both entered and incontact, but
 * OnTriggerExit removes it only from incontact, so entered keeps every owner seen since the last
 * warmup. Start must run first: it sets root, which the list helpers use to skip this object's own
 * top object, and hooks warmup so both lists restart empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class contactmanager : MonoBehaviour
{
    public Collider collider;

    public List<GameObject> entered = new List<GameObject>();
    public List<GameObject> incontact = new List<GameObject>();

    public GameObject root;

    // Use this for initialization
    void Start()
    {
        msystem s = gameObject.GetComponent<msystem>();
        if (s)
        {
            s.externwarmupeevent += warmup;
        }

        // Climbs to the topmost ancestor; with no parent, root is this object itself.
        root = gameObject;
        while (root.transform.parent != null)
        {
            root = root.transform.parent.gameObject;
        }
    }

    public bool isinlist(List<GameObject> l, GameObject o)
    {
        for (int i = 0; i < l.Count; i++)
        {
            if (l[i] == o)
            {
                return true;
            }
        }
        return false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void warmup()
    {
        // New lists are assigned rather than cleared, so any other holder of the old list keeps
        // its contents.
        entered = new List<GameObject>();
        incontact = new List<GameObject>();
    }

    void addtolist(ref List<GameObject> l, GameObject o)
    {
        // A collider on a child part is credited to the nearest ancestor with an msystem; objects
        // with none in their chain are ignored.
        if (o.GetComponent<msystem>() == null)
        {
            GameObject r = o;
            while (r.GetComponent<msystem>() == null && r.transform.parent != null)
            {
                r = r.transform.parent.gameObject;
            }
            if (r.GetComponent<msystem>() == null)
            {
                return;
            }
            o = r;
        }

        // Only an owner equal to the topmost ancestor is skipped; an msystem lower in this
        // object's own hierarchy still counts.
        if (o == root)
        {
            return;
        }

        int i;
        for (i = 0; i < l.Count; i++)
        {
            if (l[i] == o)
            {
                break;
            }
        }
        // Adds only when the scan ended without a match, so each owner appears at most once.
        if (i == l.Count)
        {
            l.Add(o);
        }
    }

    public void removefromlist(ref List<GameObject> l, GameObject o)
    {
        if (o.GetComponent<msystem>() == null)
        {
            GameObject r = o;
            while (r.GetComponent<msystem>() == null && r.transform.parent != null)
            {
                r = r.transform.parent.gameObject;
            }
            if (r.GetComponent<msystem>() == null)
            {
                return;
            }
            o = r;
        }

        if (o == root)
        {
            return;
        }

        for (int i = 0; i < l.Count; i++)
        {
            if (l[i] == o)
            {
                l.RemoveAt(i);
                break;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        addtolist(ref entered, other.gameObject);
        addtolist(ref incontact, other.gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        removefromlist(ref incontact, other.gameObject);
    }
}
