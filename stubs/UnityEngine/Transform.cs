// Stand-in for UnityEngine.Transform and RectTransform (Unity engine): a parent/child tree holding local position, rotation and scale as plain values; world values are derived from the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        internal Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 right
        {
            get { return rotation * new Vector3(1f, 0f, 0f); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent)
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            GameObject.ChangeHierarchy(gameObject, delegate
            {
                if (_parent != null)
                {
                    _parent._children.Remove(this);
                }
                _parent = parent;
                if (parent != null)
                {
                    parent._children.Add(this);
                }
            });
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
        }

        private static float Divide(float value, float by)
        {
            return by == 0f ? value : value / by;
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        internal Transform[] ChildList()
        {
            return _children.ToArray();
        }

        /// <summary>
        /// Enumerates a copy of the child list taken at the call, so reparenting or reordering
        /// children inside a foreach still visits each original child once; Unity's enumerator
        /// reads the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return ChildList().GetEnumerator();
        }

        /// <summary>
        /// With no parent, this stub and SetAsFirstSibling leave the transform as it is; Unity also
        /// reorders a root transform among its scene's root objects.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
                _parent._children.Add(this);
            }
        }

        public void SetAsFirstSibling()
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
                _parent._children.Insert(0, this);
            }
        }

        // A direct child by name, or a path of names separated by '/'.
        public Transform FindChild(string name)
        {
            return Find(name);
        }

        internal Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current._children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return rotation * Vector3.Scale(lossyScale, point) + position;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(Divide(local.x, scale.x), Divide(local.y, scale.y), Divide(local.z, scale.z));
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            RotateBy(Quaternion.Euler(eulers), relativeTo);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            Rotate(axis, angle, Space.Self);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            RotateBy(Quaternion.AngleAxis(angle, axis), relativeTo);
        }

        private void RotateBy(Quaternion by, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * by;
            }
            else
            {
                rotation = by * rotation;
            }
        }

        internal void CopyValuesTo(Transform other)
        {
            other.localPosition = localPosition;
            other.localRotation = localRotation;
            other.localScale = localScale;
            RectTransform from = this as RectTransform;
            RectTransform to = other as RectTransform;
            if (from != null && to != null)
            {
                to.sizeDelta = from.sizeDelta;
                to.pivot = from.pivot;
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        // The anchors are taken to sit at the parent's centre, so the anchored position is the local x and y.
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
        }
    }
}
