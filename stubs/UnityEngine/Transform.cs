// Stand-in for Unity's Transform, written for this project so the game's scripts run without the
// engine. It is not Unity's code. World values are composed through the parents; scale is
// treated per axis (lossyScale), which is exact for the uniform scales the game uses.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform parentNode;
        private readonly List<Transform> children = new List<Transform>();
        private Vector3 localPos = Vector3.zero;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 localScl = Vector3.one;

        internal Transform()
        {
        }

        internal Transform ParentNode
        {
            get { return parentNode; }
        }

        public Transform parent
        {
            get { return parentNode; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An out-of-range index throws the list's ArgumentOutOfRangeException here, unlike
            // Unity, which throws UnityException with a "child out of bounds" message.
            return children[index];
        }

        // Keeps the world pose, as the engine does.
        public void SetParent(Transform newParent)
        {
            if (newParent == parentNode)
            {
                return;
            }
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            AttachTo(newParent);
            position = worldPos;
            rotation = worldRot;
            localScl = newParent == null ? worldScale : Divide(worldScale, newParent.lossyScale, worldScale);
        }

        // Moves this node under newParent (or to the scene roots) without changing local values.
        internal void AttachTo(Transform newParent)
        {
            if (parentNode != null)
            {
                parentNode.children.Remove(this);
            }
            else
            {
                Engine.RemoveRoot(gameObject);
            }
            parentNode = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else if (!gameObject.isAsset && !gameObject.destroyed)
            {
                Engine.AddRoot(gameObject);
            }
        }

        // Follows "a/b/c" by child names. A missing child is added as a blank one: it stands for
        // the content of a prefab that is not authored here, so Find never returns null.
        public Transform Find(string path)
        {
            Transform node = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in node.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                // Unity's Transform.Find returns null at this point. This stub instead adds a
                // blank child, which is an asset whenever the node it hangs from is one.
                if (next == null)
                {
                    GameObject made = new GameObject(part, node.gameObject.isAsset);
                    made.transform.AttachTo(node);
                    next = made.transform;
                }
                node = next;
            }
            return node;
        }

        public void SetAsLastSibling()
        {
            if (parentNode != null)
            {
                parentNode.children.Remove(this);
                parentNode.children.Add(this);
            }
            else
            {
                Engine.MoveRootToEnd(gameObject);
            }
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        internal Vector3 lossyScale
        {
            get
            {
                if (parentNode == null)
                {
                    return localScl;
                }
                Vector3 p = parentNode.lossyScale;
                return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
            }
        }

        public Vector3 position
        {
            get
            {
                if (parentNode == null)
                {
                    return localPos;
                }
                Vector3 s = parentNode.lossyScale;
                Vector3 scaled = new Vector3(s.x * localPos.x, s.y * localPos.y, s.z * localPos.z);
                return parentNode.position + parentNode.rotation * scaled;
            }
            set
            {
                if (parentNode == null)
                {
                    localPos = value;
                    return;
                }
                Vector3 unrotated = Quaternion.Inverse(parentNode.rotation) * (value - parentNode.position);
                localPos = Divide(unrotated, parentNode.lossyScale, unrotated);
            }
        }

        public Quaternion rotation
        {
            get { return parentNode == null ? localRot : parentNode.rotation * localRot; }
            set { localRot = parentNode == null ? value : Quaternion.Inverse(parentNode.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude < 1e-12f)
            {
                return;
            }
            rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        // Per-axis a / b; an axis whose divisor is zero keeps the value from fallback.
        private static Vector3 Divide(Vector3 a, Vector3 b, Vector3 fallback)
        {
            return new Vector3(b.x != 0 ? a.x / b.x : fallback.x,
                b.y != 0 ? a.y / b.y : fallback.y,
                b.z != 0 ? a.z / b.z : fallback.z);
        }
    }
}
