// Stand-in for the third-party RLD runtime gizmos and selection asset.
using System.Collections.Generic;
using UnityEngine;

namespace RLD
{
    /// <summary>Base of the RLD singletons: Get finds the scene's instance, or makes one on a new object.</summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Get
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }

    /// <summary>An axis-aligned box in world space.</summary>
    public struct AABB
    {
        public Vector3 Center;
        public Vector3 Size;

        public AABB(Vector3 center, Vector3 size) { Center = center; Size = size; }
    }

    /// <summary>What the selection passes to its Changed listeners.</summary>
    public class ObjectSelectionChangedEventArgs { }

    public delegate void ObjectSelectionChangedHandler(ObjectSelectionChangedEventArgs args);

    public class ObjectSelectionSettings
    {
        public bool CanClickSelect = true;
    }

    /// <summary>The selected objects; every change of the list raises Changed.</summary>
    public class RTObjectSelection : MonoSingleton<RTObjectSelection>
    {
        readonly List<GameObject> selected = new List<GameObject>();

        public ObjectSelectionSettings Settings = new ObjectSelectionSettings();

        public event ObjectSelectionChangedHandler Changed;

        // A copy, so callers may keep or edit it and hand it back; destroyed objects drop out.
        public List<GameObject> SelectedObjects
        {
            get
            {
                selected.RemoveAll(o => o == null);
                return new List<GameObject>(selected);
            }
        }

        public void SetSelectedObjects(List<GameObject> objects, bool allowUndoRedo = true)
        {
            List<GameObject> l = new List<GameObject>();
            if (objects != null)
                foreach (GameObject o in objects)
                    if (o != null && !l.Contains(o))
                        l.Add(o);
            setselection(l);
        }

        public void ClearSelection(bool allowUndoRedo = true)
        {
            setselection(new List<GameObject>());
        }

        // The box around the selected objects' positions.
        public AABB GetWorldAABB()
        {
            List<GameObject> l = SelectedObjects;
            if (l.Count == 0)
                return new AABB(Vector3.zero, Vector3.zero);
            Vector3 min = l[0].transform.position, max = min;
            foreach (GameObject o in l)
            {
                min = Vector3.Min(min, o.transform.position);
                max = Vector3.Max(max, o.transform.position);
            }
            return new AABB((min + max) * 0.5f, max - min);
        }

        // The event is raised only when the list really changes, as a listener may set it again.
        void setselection(List<GameObject> l)
        {
            selected.RemoveAll(o => o == null);
            bool same = l.Count == selected.Count;
            for (int i = 0; same && i < l.Count; i++)
                same = l[i] == selected[i];
            if (same)
                return;
            selected.Clear();
            selected.AddRange(l);
            if (Changed != null)
                Changed(new ObjectSelectionChangedEventArgs());
        }
    }

    public delegate void GizmoDragHandler(Gizmo gizmo, int handleId);

    /// <summary>A transform gizmo: its enabled state and its drag events.</summary>
    public class Gizmo
    {
        public ObjectSelectionGizmoId Id;

        public bool IsEnabled { get; private set; }

        public event GizmoDragHandler PreDragBegin;
        public event GizmoDragHandler PreDragUpdate;
        public event GizmoDragHandler PostDragUpdate;

        public Gizmo(ObjectSelectionGizmoId id) { Id = id; }

        public void SetEnabled(bool enabled) { IsEnabled = enabled; }

        // Stand-in: the start of a drag on a handle, before its first step.
        public void dragbegin(int handleId = 0)
        {
            if (PreDragBegin != null)
                PreDragBegin(this, handleId);
        }

        // Stand-in: one drag step on a handle, as the user's drag would raise it.
        public void dragupdate(int handleId = 0)
        {
            if (PreDragUpdate != null)
                PreDragUpdate(this, handleId);
            if (PostDragUpdate != null)
                PostDragUpdate(this, handleId);
        }
    }

    public enum ObjectSelectionGizmoId { MoveGizmo, RotationGizmo, ScaleGizmo, BoxScaleGizmo, UniversalGizmo, ExtrudeGizmo }

    /// <summary>The gizmos of the selection, one per id.</summary>
    public class RTObjectSelectionGizmos : MonoSingleton<RTObjectSelectionGizmos>
    {
        readonly Dictionary<ObjectSelectionGizmoId, Gizmo> gizmos = new Dictionary<ObjectSelectionGizmoId, Gizmo>();

        public Gizmo GetGizmoById(ObjectSelectionGizmoId id)
        {
            Gizmo g;
            if (!gizmos.TryGetValue(id, out g))
                gizmos[id] = g = new Gizmo(id);
            return g;
        }
    }

    public class FocusCameraSettings
    {
        public bool CanProcessInput = true;
    }

    /// <summary>The editor camera's controller.</summary>
    public class RTFocusCamera : MonoSingleton<RTFocusCamera>
    {
        public FocusCameraSettings Settings = new FocusCameraSettings();

        // Moves the main camera back along its view until the box fits in front of it.
        public void Focus(AABB box)
        {
            Camera cam = Camera.main;
            if (cam == null)
                return;
            float distance = Mathf.Max(box.Size.magnitude, 1f);
            cam.transform.position = box.Center - cam.transform.forward * distance;
        }
    }

    /// <summary>A prefab of the prefab library.</summary>
    public class RTPrefab { }

    public delegate void PrefabSpawnedHandler(RTPrefab prefab, GameObject spawnedObject);

    /// <summary>The prefab library: raises PrefabSpawned when one of its prefabs is placed in the scene.</summary>
    public class RTPrefabLibDb : MonoSingleton<RTPrefabLibDb>
    {
        public event PrefabSpawnedHandler PrefabSpawned;

        // Stand-in: reports spawnedObject as placed from prefab, as the library's drop would.
        public void spawned(RTPrefab prefab, GameObject spawnedObject)
        {
            if (PrefabSpawned != null)
                PrefabSpawned(prefab, spawnedObject);
        }
    }

    /// <summary>The runtime API's static helpers (imported with `using static`).</summary>
    /// <summary>The asset's hotkeys; the project added the switch that turns them all off.</summary>
    public static class Hotkeys
    {
        public static bool disablehotkeys;
    }
}

