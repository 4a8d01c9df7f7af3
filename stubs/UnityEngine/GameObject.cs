// Stand-in for Unity's GameObject, written for this project so the game's scripts run without the
// engine. It is not Unity's code.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool active = true;
        private Transform ownTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
            Engine.AddRoot(this);
        }

        // Not placed in the scene: an asset, or a node the caller places itself.
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            ownTransform = new Transform();
            ownTransform.Attach(this);
            components.Add(ownTransform);
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; t != null; t = t.ParentNode)
                {
                    if (!t.gameObject.active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive && !value)
            {
                // As in the engine, deactivating stops the coroutines below this object.
                foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>())
                {
                    b.StopAllCoroutines();
                }
            }
            else if (!wasActive && activeInHierarchy && !isAsset)
            {
                foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>())
                {
                    b.WakeIfActive();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)System.Activator.CreateInstance(typeof(T), true);
            AddExisting(component);
            if (component is MonoBehaviour b)
            {
                b.WakeIfActive();
            }
            return component;
        }

        internal void AddExisting(Component component)
        {
            component.Attach(this);
            components.Add(component);
            if (component is MonoBehaviour b && !isAsset)
            {
                Engine.RegisterBehaviour(b);
            }
        }

        // A missing component is added: the prefabs are not authored, so whatever is asked for
        // has to exist.
        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    return found;
                }
            }
            // Unity's GetComponent returns null when no component of type T is attached. This stub
            // falls through to AddComponent instead, so a caller never sees null and may get a new
            // component as a side effect.
            return AddComponent<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> result = new List<T>();
            // Unity's parameterless GetComponentsInChildren leaves out components on inactive
            // GameObjects. This walk collects from every child, active or not, and skips only
            // destroyed components.
            Collect(ownTransform, result);
            return result.ToArray();
        }

        private static void Collect<T>(Transform node, List<T> result) where T : Component
        {
            foreach (Component c in node.gameObject.components)
            {
                if (c is T found && !c.destroyed)
                {
                    result.Add(found);
                }
            }
            for (int i = 0; i < node.childCount; i++)
            {
                Collect(node.GetChild(i), result);
            }
        }

        // Calls the named method (private ones too) on every MonoBehaviour of this object.
        public void SendMessage(string methodName, object value)
        {
            if (destroyed || !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed)
                {
                    Engine.CallMessage(b, methodName, value);
                }
            }
        }

        // Copies this object and everything below it; the copy is a scene object.
        internal static GameObject CloneHierarchy(GameObject original)
        {
            List<MonoBehaviour> made = new List<MonoBehaviour>();
            GameObject clone = CloneNode(original, null, made);
            clone.name = original.name + "(Clone)";
            Engine.AddRoot(clone);
            clone.transform.position = original.transform.position;
            clone.transform.rotation = original.transform.rotation;
            clone.transform.localScale = original.transform.lossyScale;
            foreach (MonoBehaviour b in made)
            {
                b.WakeIfActive();
            }
            return clone;
        }

        private static GameObject CloneNode(GameObject original, Transform parent, List<MonoBehaviour> made)
        {
            GameObject clone = new GameObject(original.name, false);
            clone.active = original.active;
            if (parent != null)
            {
                clone.transform.AttachTo(parent);
                clone.transform.localPosition = original.transform.localPosition;
                clone.transform.localRotation = original.transform.localRotation;
                clone.transform.localScale = original.transform.localScale;
            }
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = c.CloneFor();
                clone.AddExisting(copy);
                if (copy is MonoBehaviour b)
                {
                    made.Add(b);
                }
            }
            for (int i = 0; i < original.transform.childCount; i++)
            {
                CloneNode(original.transform.GetChild(i).gameObject, clone.transform, made);
            }
            return clone;
        }
    }
}
