// Stand-in for Unity's Transform and RectTransform: parent/child hierarchy, local/world placement, UI rectangles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized]
        internal Transform parentT;

        [NonSerialized]
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentT;
            set => SetParent(value);
        }

        public int childCount => children.Count;

        /// <summary>
        /// Unity throws a UnityException for an index out of range, while this stub lets the list
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// Unity's forward can also be set to turn the transform, but in this stub it can only be
        /// read.
        /// </summary>
        public Vector3 forward => rotation * Vector3.forward;

        internal Vector3 LossyScale() => parentT is null ? localScale : Vector3.Scale(parentT.LossyScale(), localScale);

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, position);
            return parentT is null ? p : parentT.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(localRotation) * ((parentT is null ? position : parentT.InverseTransformPoint(position)) - localPosition);
            return Divide(p, localScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                localRotation *= Quaternion.AngleAxis(angle, axis);
            }
            else
            {
                rotation = Quaternion.AngleAxis(angle, axis) * rotation;
            }
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>Moves this object under parent (null: the scene root); keeps its world placement if asked.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentT))
            {
                return;
            }
            Vector3 pos = position, scale = LossyScale();
            Quaternion rot = rotation;
            Siblings()?.Remove(this);
            // Unity refuses a new parent that is this transform or one of its descendants, but
            // this stub attaches it anyway and so can make a loop in the hierarchy.
            Attach(parent == null ? null : parent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = Divide(scale, parentT is null ? Vector3.one : parentT.LossyScale());
            }
            if (gameObject.inScene)
            {
                Engine.Sync(gameObject);
            }
        }

        /// <summary>Links into the hierarchy as the last child; no messages, local placement kept.</summary>
        internal void Attach(Transform parent)
        {
            parentT = parent;
            Siblings()?.Add(this);
        }

        internal List<Transform> Siblings() => parentT is not null ? parentT.children : gameObject.inScene ? Engine.roots : null;

        /// <summary>Stands in the old transform's place (when a RectTransform replaces a Transform).</summary>
        internal void TakePlaceOf(Transform old)
        {
            localPosition = old.localPosition;
            localRotation = old.localRotation;
            localScale = old.localScale;
            parentT = old.parentT;
            children = old.children;
            children.ForEach(c => c.parentT = this);
            List<Transform> siblings = old.Siblings();
            if (siblings != null)
            {
                siblings[siblings.IndexOf(old)] = this;
            }
            old.destroyed = true;
        }

        /// <summary>A child by name, or a descendant by path "a/b"; inactive ones too.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t is null)
                {
                    return null;
                }
            }
            return t;
        }
    }

    /// <summary>Anchors, pivot and size as plain state; anchoredPosition is the local position.</summary>
    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D
        {
            get => localPosition;
            set => localPosition = value;
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Scale(sizeDelta, pivot);
            set
            {
                Vector2 change = value - offsetMin;
                sizeDelta -= change;
                anchoredPosition += Scale(change, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                Vector2 change = value - offsetMax;
                sizeDelta += change;
                anchoredPosition += Scale(change, pivot);
            }
        }

        /// <summary>The rectangle around the pivot, in local space.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = Size();
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 stretch = Scale(anchorMax - anchorMin, ParentSize());
            Vector2 delta = sizeDelta;
            if (axis == Axis.Horizontal)
            {
                delta.x = size - stretch.x;
            }
            else
            {
                delta.y = size - stretch.y;
            }
            sizeDelta = delta;
        }

        Vector2 Size() => sizeDelta + Scale(anchorMax - anchorMin, ParentSize());

        /// <summary>The parent rectangle's size; the screen's at the top of a UI tree.</summary>
        Vector2 ParentSize() => parentT is RectTransform p ? p.Size() : new Vector2(Screen.width, Screen.height);

        static Vector2 Scale(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
    }
}
