// Stand-in for the Unity engine (stubs/UnityEngine): Transform and RectTransform, a real hierarchy with
// local and world positions, rotations and scales computed through the parents.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{

    public class Transform : Component, IEnumerable
    {
        internal Transform parentInternal;
        internal List<Transform> children = new List<Transform>();
        // a copy (Instantiate) starts with no children and no parent of its own: the clone fills them in
        internal override void ResetCopy() { children = new List<Transform>(); parentInternal = null; }
        Vector3 localPos, localScl = Vector3.one;
        Quaternion localRot = Quaternion.identity;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public Transform parent { get => parentInternal; set => SetParent(value); }
        internal Transform root { get { var t = this; while (t.parentInternal != null) t = t.parentInternal; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Iterates over a snapshot of the children taken when the loop starts, so children added
        /// or removed during the loop don't affect it; Unity's enumerator reads the live child list
        /// by index instead.
        /// </summary>
        public IEnumerator GetEnumerator() => ChildrenCopy().GetEnumerator();
        internal Transform[] ChildrenCopy() => children.ToArray();

        public Vector3 position
        {
            get => parentInternal == null ? localPos : parentInternal.TransformPoint(localPos);
            set => localPos = parentInternal == null ? value : parentInternal.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentInternal == null ? localRot : parentInternal.rotation * localRot;
            set => localRot = parentInternal == null ? value : Quaternion.Inverse(parentInternal.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentInternal == null ? localScl : Vector3.Scale(parentInternal.lossyScale, localScl);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        /// <summary>
        /// Built from world position, world rotation and lossyScale, so under a rotated parent with
        /// non-uniform scale it drops the skew that Unity's matrix, the product of the parents'
        /// matrices, keeps.
        /// </summary>
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

        public Vector3 TransformPoint(Vector3 p)
        {
            var q = localPos + localRot * Vector3.Scale(localScl, p);
            return parentInternal == null ? q : parentInternal.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = parentInternal == null ? p : parentInternal.InverseTransformPoint(p);
            return Vector3.Scale(Inv(localScl), Quaternion.Inverse(localRot) * (q - localPos));
        }
        internal Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        static Vector3 Inv(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

        public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }
        public void Translate(Vector3 translation) => position += TransformDirection(translation);
        public void Rotate(Vector3 eulers) => localRot = localRot * Quaternion.Euler(eulers);

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentInternal) return;
            var wp = position; var wr = rotation; var ws = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            parentInternal?.children.Remove(this);
            parentInternal = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = Vector3.Scale(ws, Inv(ps));
            }
            if (p != null && p.gameObject.inScene) gameObject.AttachToScene();
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive && !isActive) gameObject.Deactivate();
            else if (!wasActive && isActive) gameObject.Activate();
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = part == ".." ? t.parentInternal : t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string n) => Find(n);
        public int GetSiblingIndex() => parentInternal == null ? 0 : parentInternal.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (parentInternal == null) return;
            var list = parentInternal.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
    }

    public sealed class RectTransform : Transform
    {

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// Read and written as localPosition's x and y. Unity measures anchoredPosition from the
        /// anchors' reference point, so the two differ in Unity once the anchors don't sit at the
        /// parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        // the rectangle in local space: the size is the parent's size between the anchors plus sizeDelta
        public Rect rect
        {
            get
            {
                var parentSize = parent is RectTransform p ? p.rect.size : Vector2.zero;
                var size = Vector2.Scale(parentSize, anchorMax - anchorMin) + sizeDelta;
                return new Rect(-size.x * pivot.x, -size.y * pivot.y, size.x, size.y);
            }
        }
        internal void GetLocalCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin); corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax); corners[3] = new Vector3(r.xMax, r.yMin);
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
        }
    }
}
