// Stand-in for the Unity engine's Transform and RectTransform (positions add up the parent chain; parent rotation and scale are ignored).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            get { return _parent is null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent is null ? value : value - _parent.position; }
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 right => rotation * Vector3.right;

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            var euler = Quaternion.Euler(xAngle, yAngle, zAngle);
            rotation = relativeTo == Space.Self ? rotation * euler : euler * rotation;
        }

        public Transform parent
        {
            get { return _parent; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, _parent))
            {
                return;
            }
            for (var p = parent; p is not null; p = p._parent)
            {
                if (ReferenceEquals(p, this))
                {
                    Debug.LogError($"Cannot make '{name}' a child of its own descendant");
                    return;
                }
            }
            var world = position;
            var wasActive = gameObject.activeInHierarchy;
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
            EngineHost.ActiveMaybeChanged(gameObject, wasActive);
        }

        internal void SetParentRaw(Transform parent)
        {
            _parent = parent;
            parent._children.Add(this);
        }

        internal void Detach()
        {
            _parent?._children.Remove(this);
            _parent = null;
        }

        internal virtual void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            rotation = other.rotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>
        /// The rect is always centred on the object, as with a pivot of (0.5, 0.5). Unity offsets
        /// the rect by the pivot, which this stub lacks.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // Corners ignore the object's rotation and any pivot, unlike Unity, which applies the
            // full local-to-world matrix.
            var halfX = sizeDelta.x * localScale.x / 2f;
            var halfY = sizeDelta.y * localScale.y / 2f;
            var p = position;
            fourCornersArray[0] = new Vector3(p.x - halfX, p.y - halfY, p.z);
            fourCornersArray[1] = new Vector3(p.x - halfX, p.y + halfY, p.z);
            fourCornersArray[2] = new Vector3(p.x + halfX, p.y + halfY, p.z);
            fourCornersArray[3] = new Vector3(p.x + halfX, p.y - halfY, p.z);
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform rect)
            {
                sizeDelta = rect.sizeDelta;
            }
        }
    }
}
