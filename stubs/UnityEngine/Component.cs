// Stand-in for Unity's Component, Behaviour and MonoBehaviour, written for this project so the
// game's scripts run without the engine. It is not Unity's code.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner == null ? null : owner.transform; }
        }

        public override string name
        {
            get { return owner == null ? "" : owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return owner.GetComponentsInChildren<T>();
        }

        internal void Attach(GameObject go)
        {
            owner = go;
        }

        // The copy made for an Instantiate clone; fields are copied as they are.
        internal virtual Component CloneFor()
        {
            Component copy = (Component)MemberwiseClone();
            copy.destroyed = false;
            copy.owner = null;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    // Awake, Start, Update, FixedUpdate and the messages are found by name, private ones
    // included, and called by Engine.
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool bound;
        internal System.Action updateCall;
        internal System.Action fixedUpdateCall;

        internal override Component CloneFor()
        {
            MonoBehaviour copy = (MonoBehaviour)base.CloneFor();
            copy.awoken = false;
            copy.started = false;
            copy.bound = false;
            copy.updateCall = null;
            copy.fixedUpdateCall = null;
            return copy;
        }

        // Awake runs once, when the object is (or first becomes) active in a scene.
        internal void WakeIfActive()
        {
            if (awoken || destroyed || gameObject.isAsset || !gameObject.activeInHierarchy)
            {
                return;
            }
            awoken = true;
            Engine.Call(this, "Awake");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }
    }
}
