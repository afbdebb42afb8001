// Stand-in for the Unity engine (UnityEngine): not Unity. The transform hierarchy, without rotation.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only world position is carried across to the new parent; localScale is left as it was, so
    /// world scale changes, unlike Unity's SetParent, which keeps world scale too.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Transform root { get { return parent is null ? this : parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>World position: the parents' positions and scales applied.</summary>
        public Vector3 position
        {
            get { return parent is null ? localPosition : parent.position + Scaled(localPosition, parent.WorldScale, false); }
            set { localPosition = parent is null ? value : Scaled(value - parent.position, parent.WorldScale, true); }
        }

        internal Vector3 WorldScale { get { return parent is null ? localScale : Scaled(localScale, parent.WorldScale, false); } }

        static Vector3 Scaled(Vector3 v, Vector3 s, bool divide)
        {
            return divide ? new Vector3(v.x / s.x, v.y / s.y, v.z / s.z) : new Vector3(v.x * s.x, v.y * s.y, v.z * s.z);
        }

        /// <summary>Keeps the world position; the object is enabled or disabled as its new parent is.</summary>
        public void SetParent(Transform newParent)
        {
            var world = position;
            Attach(newParent);
            position = world;
            if (gameObject.activeInHierarchy) Host.Activate(gameObject); else Host.Deactivate(gameObject);
        }

        internal void Attach(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public int GetSiblingIndex() { return parent is null ? 0 : parent.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (parent is null) return;
            parent.children.Remove(this);
            parent.children.Insert(System.Math.Max(0, System.Math.Min(index, parent.children.Count)), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
