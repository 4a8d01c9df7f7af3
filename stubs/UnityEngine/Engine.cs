// The simulated clock standing in for the Unity player loop, written for this project (not part
// of Unity). The host drives it: Frame() runs one frame of Step seconds of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;

        // Waits are compared with this much slack, so float durations land on the expected frame.
        private const double Slack = 1e-5;

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        private static long frameCount;

        private class InvokeTimer
        {
            public MonoBehaviour owner;
            public string method;
            public double dueAt;
            public long frame;
        }

        public static void Frame()
        {
            frameCount++;
            Time.now = frameCount * 0.02;
            Time.deltaTime = Step;

            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    object result = Call(b, "Start");
                    if (result is IEnumerator routine)
                    {
                        StartCoroutine(b, routine);
                    }
                }
            }
            foreach (MonoBehaviour b in snapshot)
            {
                if (b.started && Runs(b))
                {
                    Bind(b);
                    Run(b.fixedUpdateCall);
                }
            }
            foreach (MonoBehaviour b in snapshot)
            {
                if (b.started && Runs(b))
                {
                    Bind(b);
                    Run(b.updateCall);
                }
            }

            // Nothing calls LateUpdate between the Updates and these steps, unlike Unity, which
            // sends LateUpdate to every running behaviour after all Updates in a frame.
            RunCoroutines();
            RunInvokes();
            DG.Tweening.DOTween.ManualUpdate(Step, Step);
            RunSceneLoads();
            FlushDestroys();
            behaviours.RemoveAll(b => b.destroyed);
        }

        public static void Run(float seconds)
        {
            long frames = (long)Math.Ceiling(seconds / 0.02 - 1e-6);
            for (long i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static List<GameObject> Roots()
        {
            List<GameObject> live = new List<GameObject>();
            foreach (GameObject go in roots)
            {
                if (!go.destroyed)
                {
                    live.Add(go);
                }
            }
            return live;
        }

        public static void Quit()
        {
            // Only OnApplicationPause(true) and OnApplicationFocus(false) are sent before the
            // scene is destroyed, unlike Unity, which also sends OnApplicationQuit to active
            // behaviours when the player quits.
            List<MonoBehaviour> live = SceneBehaviours();
            foreach (MonoBehaviour b in live)
            {
                CallIfPresent(b, "OnApplicationPause", true);
            }
            foreach (MonoBehaviour b in live)
            {
                CallIfPresent(b, "OnApplicationFocus", false);
            }
            DestroyScene();
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            DestroyScene();
            DG.Tweening.DOTween.KillAll();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            sceneLoads.Clear();
            behaviours.Clear();
            Resources.ClearCache();
            frameCount = 0;
            Time.now = 0;
            Time.deltaTime = Step;
            Input.ReleaseAll();
        }

        // ---- scene bookkeeping ----

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static void MoveRootToEnd(GameObject go)
        {
            if (roots.Remove(go))
            {
                roots.Add(go);
            }
        }

        internal static void RegisterBehaviour(MonoBehaviour b)
        {
            behaviours.Add(b);
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> SceneBehaviours()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in roots.ToArray())
            {
                foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>())
                {
                    if (b.awoken)
                    {
                        live.Add(b);
                    }
                }
            }
            return live;
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj)
        {
            if (!pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        private static void FlushDestroys()
        {
            // OnDestroy may destroy more; those go in the same frame.
            for (int round = 0; round < 100 && pendingDestroy.Count > 0; round++)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                // Only OnDestroy is sent here and in DestroyScene, unlike Unity, which first sends
                // OnDisable to each enabled behaviour of an active object that is destroyed.
                foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>())
                {
                    if (b.awoken)
                    {
                        Call(b, "OnDestroy");
                    }
                }
                if (go.destroyed)
                {
                    return;
                }
                MarkDestroyed(go);
                go.transform.AttachTo(null);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    Call(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                MarkDestroyed(go.transform.GetChild(i).gameObject);
            }
        }

        // Destroys every scene object at once: OnDestroy to all, then all are gone.
        private static void DestroyScene()
        {
            foreach (MonoBehaviour b in SceneBehaviours())
            {
                if (!b.destroyed)
                {
                    Call(b, "OnDestroy");
                }
            }
            foreach (GameObject go in roots.ToArray())
            {
                MarkDestroyed(go);
            }
            roots.Clear();
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            StepCoroutine(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, owner))
                {
                    c.done = true;
                }
            }
        }

        private static void RunCoroutines()
        {
            Coroutine[] snapshot = coroutines.ToArray();
            foreach (Coroutine c in snapshot)
            {
                if (c.owner.destroyed)
                {
                    c.done = true;
                }
            }
            foreach (Coroutine c in snapshot)
            {
                if (!c.done && IsDue(c))
                {
                    StepCoroutine(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static bool IsDue(Coroutine c)
        {
            if (frameCount <= c.stepFrame)
            {
                return false;
            }
            if (c.resumeAt >= 0 && Time.now < c.resumeAt - Slack)
            {
                return false;
            }
            if (c.waitOperation != null && !c.waitOperation.isDone)
            {
                return false;
            }
            return c.waitCoroutine == null || c.waitCoroutine.done;
        }

        // Runs the coroutine up to its next yield.
        private static void StepCoroutine(Coroutine c)
        {
            c.stepFrame = frameCount;
            c.resumeAt = -1;
            c.waitOperation = null;
            c.waitCoroutine = null;
            while (true)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                {
                    c.resumeAt = Time.now + wait.seconds;
                }
                else if (current is AsyncOperation operation)
                {
                    c.waitOperation = operation;
                }
                else if (current is Coroutine other)
                {
                    c.waitCoroutine = other;
                }
                // Anything else (null, a number) waits one frame.
                return;
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new InvokeTimer { owner = owner, method = method, dueAt = Time.now + delay, frame = frameCount });
        }

        private static void RunInvokes()
        {
            foreach (InvokeTimer timer in invokes.ToArray())
            {
                if (timer.owner.destroyed)
                {
                    invokes.Remove(timer);
                }
                else if (frameCount > timer.frame && Time.now >= timer.dueAt - Slack)
                {
                    invokes.Remove(timer);
                    Call(timer.owner, timer.method);
                }
            }
        }

        // ---- scene loading ----

        internal static void AddSceneLoad(AsyncOperation operation)
        {
            sceneLoads.Add(operation);
        }

        private static void RunSceneLoads()
        {
            foreach (AsyncOperation operation in sceneLoads.ToArray())
            {
                if (operation.progress < 0.9f)
                {
                    operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
                }
                else if (operation.allowSceneActivation)
                {
                    sceneLoads.Remove(operation);
                    DestroyScene();
                    try
                    {
                        operation.build();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                    operation.progress = 1f;
                    operation.isDone = true;
                }
            }
        }

        // ---- calling scripts by name ----

        private static void Run(Action call)
        {
            if (call == null)
            {
                return;
            }
            try
            {
                call();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void Bind(MonoBehaviour b)
        {
            if (b.bound)
            {
                return;
            }
            b.bound = true;
            b.updateCall = MakeAction(b, "Update");
            b.fixedUpdateCall = MakeAction(b, "FixedUpdate");
        }

        private static Action MakeAction(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0, null);
            if (m == null || m.ReturnType != typeof(void))
            {
                return null;
            }
            return (Action)Delegate.CreateDelegate(typeof(Action), b, m);
        }

        // The named method with no parameters, private ones included; null when it does not exist.
        internal static object Call(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 0, null);
            return m == null ? null : Invoke(b, m, null);
        }

        private static void CallIfPresent(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 1, value);
            if (m != null)
            {
                Invoke(b, m, new object[] { value });
            }
        }

        // SendMessage: a method taking the value, or else one taking nothing.
        internal static void CallMessage(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = FindMethod(b.GetType(), name, 1, value);
            if (m != null)
            {
                Invoke(b, m, new object[] { value });
                return;
            }
            m = FindMethod(b.GetType(), name, 0, null);
            if (m != null)
            {
                Invoke(b, m, null);
            }
        }

        private static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int parameterCount, object value)
        {
            (Type, string) key = (type, name);
            if (!methodCache.TryGetValue(key, out MethodInfo[] candidates))
            {
                List<MethodInfo> found = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition)
                        {
                            found.Add(m);
                        }
                    }
                }
                candidates = found.ToArray();
                methodCache[key] = candidates;
            }
            foreach (MethodInfo m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != parameterCount)
                {
                    continue;
                }
                if (parameterCount == 0)
                {
                    return m;
                }
                Type p = ps[0].ParameterType;
                if (value == null ? !p.IsValueType : p.IsInstanceOfType(value))
                {
                    return m;
                }
            }
            return null;
        }
    }
}
