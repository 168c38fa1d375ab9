// Stand-in for the Unity engine's Transform: a local position, rotation and scale under an
// optional parent, with the world values worked out from the parent chain.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>
    /// Derives world position, rotation and scale on every read by walking up the parent chain,
    /// applying the parent's per-axis scale before its rotation.
    /// </summary>
    public enum Space {
        World,
        Self
    }

    public class Transform : Component {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Quaternion _localRotation = Quaternion.identity;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Set in any form, as the engine allows; it is kept normalised (zero gives identity).
        /// </summary>
        public Quaternion localRotation {
            get { return _localRotation; }
            set { _localRotation = Quaternion.normalize(value); }
        }

        /// <summary>
        /// Changing the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent {
            get { return _parent; }
            set {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                // localScale is left as it is, so the world scale changes with the new parent;
                // Unity adjusts localScale to keep it.
                setParent(value);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        internal void setParent(Transform value) {
            if (_parent != null) _parent.children.Remove(this);
            _parent = value;
            if (value != null) value.children.Add(this);
        }

        Vector3 lossyScale {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
            set {
                if (_parent == null) {
                    localPosition = value;
                    return;
                }
                var local = Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
                var scale = _parent.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward {
            get { return rotation * Vector3.forward; }
        }

        public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self) {
            var turn = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) {
                localRotation = localRotation * turn;
            } else {
                rotation = turn * rotation;
            }
        }

        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) {
            Rotate(new Vector3(x, y, z), relativeTo);
        }

        public void LookAt(Vector3 worldPosition) {
            var direction = worldPosition - position;
            if (direction.magnitude > 1e-5f) rotation = Quaternion.LookRotation(direction, Vector3.up);
        }
    }
}
