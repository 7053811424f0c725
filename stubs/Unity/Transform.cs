// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy, and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 pos = Vector3.zero;
        Quaternion rot = Quaternion.identity;
        Vector3 scale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parentT == null ? this : parentT.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Walks a copy of the children, so children reparented during a foreach are still all
        /// visited, unlike Unity, whose enumerator walks the live child list and can skip them.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        // A child name or a path of child names ("a/b"); inactive children are found too.
        public Transform Find(string n)
        {
            Transform found = this;
            foreach (string part in n.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.name == part);
                if (found == null)
                    return null;
            }
            return found;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                scale = p == null ? worldScale : Divide(worldScale, p.lossyScale);
            }
            gameObject.SyncTree();
        }

        public Vector3 localPosition
        {
            get { return pos; }
            set { pos = value; }
        }

        public Quaternion localRotation
        {
            get { return rot; }
            set { rot = value; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return rot.eulerAngles; }
            set { rot = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentT == null ? pos : parentT.TransformPoint(pos); }
            set { pos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? rot : parentT.rotation * rot; }
            set { rot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentT == null ? scale : Vector3.Scale(parentT.lossyScale, scale); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = pos + rot * Vector3.Scale(scale, point);
            return parentT == null ? p : parentT.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentT == null ? point : parentT.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(rot) * (p - pos), scale);
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Turn(Quaternion.Euler(eulers), relativeTo);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Turn(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
        }

        void Turn(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self)
                rot = rot * q;
            else
                rotation = q * rotation;
        }

        // A zero scale axis maps to zero rather than infinity.
        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        internal virtual void CopyFrom(Transform other)
        {
            pos = other.pos;
            rot = other.rot;
            scale = other.scale;
        }
    }

    // Anchors sit at the parent's centre, so anchoredPosition is the local x and y.
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// Changing the anchors moves and stretches nothing here, unlike Unity, where the same
        /// anchoredPosition and sizeDelta then give a different rect.
        /// </summary>
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Simply the local x and y whatever the anchors, pivot or parent size, unlike Unity, which
        /// measures it from the anchor reference point; the two agree only while the anchors sit at
        /// the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r)
            {
                sizeDelta = r.sizeDelta;
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                pivot = r.pivot;
            }
        }
    }
}
