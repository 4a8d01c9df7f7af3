// Stand-in for Unity's UnityEngine.Object, written for this project so the game's scripts run
// without the engine. It is not Unity's code.

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
            {
                return GameObject.CloneHierarchy(go);
            }
            if (original is Component component)
            {
                GameObject clone = GameObject.CloneHierarchy(component.gameObject);
                int index = component.gameObject.components.IndexOf(component);
                return clone.components[index];
            }
            // With a null original this line throws NullReferenceException, unlike Unity, which
            // throws ArgumentException.
            Object copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        // Takes effect at the end of the current frame (see Engine.Frame).
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            Engine.QueueDestroy(obj);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // GetType().Name gives the short type name, such as GameObject, unlike Unity, which
            // prints the full name, such as UnityEngine.GameObject.
            return name + " (" + GetType().Name + ")";
        }
    }
}
