// Stand-in for Unity's player loop: the scene load, frames of 1/60 s, script messages, coroutines, Invoke and Destroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const double Eps = 1e-6;

        class Pending
        {
            public Object target;
            public string method;
            public double time;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static bool loaded;
        static int frameCount;
        static double fixedTime;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<Pending> doomed = new List<Pending>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Live GameObjects in the order they were made.
        public static IReadOnlyList<GameObject> Objects => objects.AsReadOnly();

        // Exceptions thrown by scripts: logged and swallowed, as the engine does.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // Awake then OnEnable for every active behaviour built so far, object by object.
        public static void LoadScene()
        {
            loaded = true;
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i].activeInHierarchy)
                {
                    foreach (Component c in objects[i].components.ToArray())
                    {
                        if (c is MonoBehaviour mb)
                        {
                            Wake(mb);
                        }
                    }
                }
            }
        }

        public static void Step(float seconds)
        {
            int frames = (int)Math.Ceiling(Math.Round(seconds * 60.0, 3));
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frameCount++;
            Time.Advance();
            foreach (AsyncOperation op in loads.ToArray())
            {
                op.Tick();
            }
            loads.RemoveAll(op => op.isDone);

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            fixedTime += Time.timeScale / 60.0;
            while (fixedTime >= Time.FixedStep - Eps)
            {
                fixedTime -= Time.FixedStep;
                Time.inFixed = true;
                try
                {
                    SendToRunning("FixedUpdate");
                }
                finally
                {
                    Time.inFixed = false;
                }
            }
            SendToRunning("Update");
            RunInvokes();
            RunCoroutines();
            RunDestroys();
            Input.Clear();
        }

        // Drops every object and puts time, input and the PlayerPrefs cache back, as before LoadScene.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            loads.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            Exceptions.Clear();
            loaded = false;
            frameCount = 0;
            fixedTime = 0;
            Time.Reset();
            Input.Clear();
            PlayerPrefs.Forget();
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        static bool Runs(MonoBehaviour mb) => mb.awoken && mb.isEnabled && !mb.destroyed && mb.go.activeInHierarchy;

        static void SendToRunning(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && Runs(mb))
                {
                    Send(mb, message);
                }
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.isEnabled && !mb.enableSent && !mb.destroyed && mb.go.activeInHierarchy)
            {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (mb.enableSent)
            {
                mb.enableSent = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!loaded || !mb.awoken || !mb.go.activeInHierarchy)
            {
                return;
            }
            if (mb.isEnabled)
            {
                Wake(mb);
            }
            else
            {
                Sleep(mb);
            }
        }

        // Runs a change to the hierarchy below root, then tells the behaviours whose activeInHierarchy changed.
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> tree = root.Subtree();
            bool[] before = tree.Select(go => go.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now == before[i] || tree[i].destroyed)
                {
                    continue;
                }
                foreach (Component c in tree[i].components.ToArray())
                {
                    if (!(c is MonoBehaviour mb))
                    {
                        continue;
                    }
                    if (!now)
                    {
                        Sleep(mb);
                        StopCoroutines(mb);
                    }
                    else if (loaded)
                    {
                        Wake(mb);
                    }
                }
            }
        }

        internal static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 0);
            if (m != null)
            {
                // The return value is dropped, so a Start written as an IEnumerator never runs
                // past creating its iterator, while Unity runs such a Start as a coroutine.
                Call(mb, m, null);
            }
        }

        // The method of that name on the object's own type or its bases, private ones too.
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
                }
                methods[key] = found;
            }
            return found;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        // Runs the coroutine to its next yield; one that ends wakes those waiting on it at once.
        static void Resume(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (c.done)
            {
                return;
            }
            if (!more)
            {
                c.done = true;
                foreach (Coroutine waiting in coroutines.ToArray())
                {
                    if (!waiting.done && ReferenceEquals(waiting.wait, c))
                    {
                        Resume(waiting);
                    }
                }
                return;
            }
            c.wait = c.routine.Current;
            c.yieldFrame = frameCount;
            if (c.wait is WaitForSeconds w)
            {
                c.resumeAt = Time.now + w.seconds;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.yieldFrame >= frameCount)
                {
                    continue;
                }
                if (c.owner.destroyed)
                {
                    c.done = true;
                    continue;
                }
                object w = c.wait;
                bool ready = w is WaitForSeconds ? Time.now + Eps >= c.resumeAt
                    : w is Coroutine inner ? inner.done
                    : w is AsyncOperation op ? op.isDone
                    : true;
                if (ready)
                {
                    Resume(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, mb))
                {
                    c.done = true;
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
        {
            invokes.Add(new Pending { target = mb, method = method, time = Time.now + delay });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(p => ReferenceEquals(p.target, mb) && (method == null || p.method == method));
        }

        static void RunInvokes()
        {
            foreach (Pending p in invokes.Where(p => p.time <= Time.now + Eps).OrderBy(p => p.time).ToList())
            {
                if (!invokes.Remove(p) || p.target.destroyed)
                {
                    continue;
                }
                MethodInfo m = FindMethod(p.target.GetType(), p.method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + p.target.GetType().Name + "." + p.method + " couldn't be called.");
                }
                else
                {
                    Call(p.target, m, null);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj != null)
            {
                doomed.Add(new Pending { target = obj, time = Time.now + delay });
            }
        }

        // Objects given to Destroy go at the end of the frame (or once their delay has passed).
        static void RunDestroys()
        {
            List<Pending> due = doomed.FindAll(p => p.time <= Time.now + Eps);
            doomed.RemoveAll(due.Contains);
            foreach (Pending p in due)
            {
                DestroyNow(p.target);
            }
        }

        static void DestroyNow(Object obj)
        {
            // Destroying a Transform does nothing here, with no message, while Unity refuses it
            // with an error that says to destroy the GameObject instead.
            if (obj.destroyed || obj is Transform)
            {
                return;
            }
            List<Component> parts = new List<Component>();
            if (obj is GameObject go)
            {
                List<GameObject> tree = go.Subtree();
                parts = tree.SelectMany(g => g.components).ToList();
                foreach (Component c in parts)
                {
                    if (c is MonoBehaviour mb)
                    {
                        Sleep(mb);
                    }
                }
                if (go.tf.parentT != null)
                {
                    go.tf.parentT.children.Remove(go.tf);
                    go.tf.parentT = null;
                }
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                }
                objects.RemoveAll(g => g.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                }
                c.go.components.Remove(c);
                parts.Add(c);
            }
            // The removed behaviours get only the OnDisable sent above and never OnDestroy, while
            // Unity also calls OnDestroy on each removed behaviour that was awake.
            obj.destroyed = true;
            foreach (Component c in parts)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    CancelInvoke(mb, null);
                }
                c.destroyed = true;
            }
        }
    }
}
