// Stand-in for the Unity engine: Transform and RectTransform, the hierarchy with local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform parenttr;
        Vector3 lpos;
        Quaternion lrot = Quaternion.identity;
        Vector3 lscale = Vector3.one;

        public bool hasChanged { get; set; }

        internal void copyto(Transform n)
        {
            n.children = children;
            foreach (Transform c in children) c.parenttr = n;
            n.parenttr = parenttr;
            if (parenttr != null) parenttr.children[parenttr.children.IndexOf(this)] = n;
            n.lpos = lpos; n.lrot = lrot; n.lscale = lscale;
        }

        public Vector3 localPosition { get => lpos; set { lpos = value; hasChanged = true; } }
        public Quaternion localRotation { get => lrot; set { lrot = value; hasChanged = true; } }
        public Vector3 localScale { get => lscale; set { lscale = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get => lrot.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Matrix4x4 localToWorldMatrix => parenttr == null ? Matrix4x4.TRS(lpos, lrot, lscale) : parenttr.localToWorldMatrix * Matrix4x4.TRS(lpos, lrot, lscale);
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public Vector3 position
        {
            get => parenttr == null ? lpos : parenttr.TransformPoint(lpos);
            set => localPosition = parenttr == null ? value : parenttr.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parenttr == null ? lrot : parenttr.rotation * lrot;
            set => localRotation = parenttr == null ? value : Quaternion.Inverse(parenttr.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 lossyScale
        {
            get
            {
                // The scales are multiplied axis by axis, so a rotated parent is ignored here,
                // while Unity derives the lossy scale from the world matrix with rotation in it.
                Vector3 s = lscale;
                for (Transform p = parenttr; p != null; p = p.parenttr) s = Vector3.Scale(s, p.lscale);
                return s;
            }
        }

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

        public Transform parent { get => parenttr; set => SetParent(value, true); }
        public Transform root { get { Transform t = this; while (t.parenttr != null) t = t.parenttr; return t; } }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parenttr) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool was = gameObject.activeInHierarchy;
            setparentraw(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = parenttr == null ? Vector3.one : parenttr.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : ws.x / ps.x, ps.y == 0 ? 0 : ws.y / ps.y, ps.z == 0 ? 0 : ws.z / ps.z);
            }
            if (was != gameObject.activeInHierarchy) hierarchychanged(was);
        }

        internal void setparentraw(Transform p)
        {
            parenttr?.children.Remove(this);
            parenttr = IsNull(p) ? null : p;
            parenttr?.children.Add(this);
            hasChanged = true;
        }

        // Calls OnEnable/OnDisable (and Awake the first time) down the hierarchy after an activation change.
        internal void hierarchychanged(bool wasactive)
        {
            bool now = gameObject.activeInHierarchy;
            if (now == wasactive) return;
            foreach (Component c in gameObject.components.ToArray())
            {
                if (IsNull(c)) continue;
                if (now) EngineLoop.awake(c);
                else if (c is Behaviour b && b.enabledflag) EngineLoop.disable(b, true);
            }
            foreach (Transform child in children.ToArray())
                if (child.gameObject.activeSelf) child.hierarchychanged(wasactive);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
        /// <summary>
        /// Unlike Unity, which marks the transform as changed here, this stub writes the fields
        /// directly and leaves hasChanged as it was.
        /// </summary>
        public void SetLocalPositionAndRotation(Vector3 localPosition, Quaternion localRotation) { lpos = localPosition; lrot = localRotation; }
        public void GetPositionAndRotation(out Vector3 position, out Quaternion rotation) { position = this.position; rotation = this.rotation; }

        /// <summary>
        /// A root always gives 0 in this stub, while Unity gives its index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() => parenttr == null ? 0 : parenttr.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // On a root transform this stub does nothing, while Unity reorders the scene's root
            // objects.
            if (parenttr == null) return;
            parenttr.children.Remove(this);
            parenttr.children.Insert(Mathf.Clamp(index, 0, parenttr.children.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void DetachChildren() { foreach (Transform c in children.ToArray()) c.SetParent(null); }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parenttr) if (t == p) return true;
            return false;
        }

        // A child by name, or by a path "a/b" below this transform.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part == "") continue;
                t = part == ".." ? t.parenttr : t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string n) => Find(n);

        public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint3x4(p);
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p) => worldToLocalMatrix.MultiplyPoint3x4(p);
        public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 TransformDirection(float x, float y, float z) => TransformDirection(new Vector3(x, y, z));
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public Vector3 InverseTransformDirection(float x, float y, float z) => InverseTransformDirection(new Vector3(x, y, z));
        public Vector3 TransformVector(Vector3 v) => localToWorldMatrix.MultiplyVector(v);
        public Vector3 InverseTransformVector(Vector3 v) => worldToLocalMatrix.MultiplyVector(v);

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);
        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : TransformDirection(translation);
        public void Translate(Vector3 translation, Transform relativeTo) => position += relativeTo == null ? translation : relativeTo.TransformDirection(translation);

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
        public void Rotate(float x, float y, float z, Space relativeTo) => Rotate(new Vector3(x, y, z), relativeTo);

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = lrot * q;
            else rotation = q * rotation;
        }

        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) axis = TransformDirection(axis);
            rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
        }

        internal override void ondestroyed()
        {
            base.ondestroyed();
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector3 anchoredPosition3D { get => new Vector3(anchoredPosition.x, anchoredPosition.y, localPosition.z); set { anchoredPosition = value; localPosition = new Vector3(localPosition.x, localPosition.y, value.z); } }

        internal void copyrect(RectTransform n)
        {
            n.anchorMin = anchorMin; n.anchorMax = anchorMax; n.pivot = pivot; n.sizeDelta = sizeDelta;
        }

        // The size of the parent's rectangle, or the screen for a root.
        Vector2 parentsize => parent is RectTransform p ? p.rect.size : new Vector2(Screen.width, Screen.height);

        public Rect rect
        {
            get
            {
                Vector2 ps = parentsize;
                Vector2 size = new Vector2(sizeDelta.x + (anchorMax.x - anchorMin.x) * ps.x, sizeDelta.y + (anchorMax.y - anchorMin.y) * ps.y);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        // The pivot's position relative to the anchors' reference point.
        public Vector2 anchoredPosition
        {
            get { Vector2 r = anchorreference(); return new Vector2(localPosition.x - r.x, localPosition.y - r.y); }
            set { Vector2 r = anchorreference(); localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z); }
        }

        Vector2 anchorreference()
        {
            if (!(parent is RectTransform p)) return Vector2.zero;
            Rect pr = p.rect;
            Vector2 a = new Vector2(Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x), Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y));
            return new Vector2(pr.x + a.x * pr.width, pr.y + a.y * pr.height);
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set { Vector2 d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set { Vector2 d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 ps = parentsize;
            Vector2 sd = sizeDelta;
            if (axis == Axis.Horizontal) sd.x = size - (anchorMax.x - anchorMin.x) * ps.x;
            else sd.y = size - (anchorMax.y - anchorMin.y) * ps.y;
            sizeDelta = sd;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool h = edge == Edge.Left || edge == Edge.Right;
            float a = edge == Edge.Left || edge == Edge.Bottom ? 0 : 1;
            Vector2 amin = anchorMin, amax = anchorMax, sd = sizeDelta, ap = anchoredPosition;
            if (h) { amin.x = amax.x = a; sd.x = size; ap.x = a == 0 ? inset + size * pivot.x : -inset - size * (1 - pivot.x); }
            else { amin.y = amax.y = a; sd.y = size; ap.y = a == 0 ? inset + size * pivot.y : -inset - size * (1 - pivot.y); }
            anchorMin = amin; anchorMax = amax; sizeDelta = sd; anchoredPosition = ap;
        }

        public void GetLocalCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin); corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax); corners[3] = new Vector3(r.xMax, r.yMin);
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
        }

        /// <summary>
        /// The body is empty: nothing is cached, since rect and anchoredPosition are computed on
        /// each read, whereas Unity recalculates its stored rect data here.
        /// </summary>
        public void ForceUpdateRectTransforms() { }
    }
}
