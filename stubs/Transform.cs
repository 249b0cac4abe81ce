// Stand-in for the engine's Transform and RectTransform: a parent chain with local position,
// scale and rotation; world positions follow the parents' positions and scales (no rotation).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = parent.lossyScale, d = value - parent.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            Engine.Changing(gameObject, () =>
            {
                if (parent != null) parent.children.Remove(this);
                else Engine.roots.Remove(gameObject);
                parentTransform = p;
                if (p != null) p.children.Add(this);
                else Engine.roots.Add(gameObject);
            });
            // Only the world position is kept. Local scale stays as it was, so the world scale
            // changes under a scaled parent. The engine keeps world rotation and scale as well.
            if (worldPositionStays) position = world;
        }
    }

    public class RectTransform : Transform { }
}
