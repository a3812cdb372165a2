// Stand-in for the Unity player loop: runs the behaviours' lifecycle, Invoke, coroutines, trigger
// contacts and delayed destruction, one frame of 1/30 s per Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 30f;
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, float time)> s_Destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs one frame: Start, FixedUpdate, triggers, Update, Invoke, coroutines, LateUpdate, end of frame, destruction.</summary>
        public static void Step()
        {
            // Each Step advances time by exactly 1/30 s. In Unity, deltaTime follows the real
            // frame time.
            Time.Advance(FrameTime);
            foreach (MonoBehaviour mb in Live()) if (!mb.m_Started) { mb.m_Started = true; Call(mb, "Start"); }
            // FixedUpdate runs exactly once per Step in this stub. Unity runs it on its own fixed
            // timestep, which can mean zero or several calls in one frame.
            foreach (MonoBehaviour mb in Live()) Call(mb, "FixedUpdate");
            Physics.CheckTriggers();
            foreach (MonoBehaviour mb in Live()) Call(mb, "Update");
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (!mb.m_Destroyed) mb.RunInvokes();
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (!mb.m_Destroyed) mb.RunCoroutines(false);
            foreach (MonoBehaviour mb in Live()) Call(mb, "LateUpdate");
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (!mb.m_Destroyed) mb.RunCoroutines(true);
            foreach (var d in s_Destroys.ToArray())
                if (d.time <= Time.time + 1e-4f) { s_Destroys.Remove(d); DestroyNow(d.obj); }
        }

        static IEnumerable<MonoBehaviour> Live() => s_Behaviours.ToArray().Where(mb => !mb.m_Destroyed && mb.m_Awake && mb.m_Enabled && mb.gameObject.activeInHierarchy);

        internal static void Register(MonoBehaviour mb)
        {
            s_Behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awake)
            {
                mb.m_Awake = true;
                Call(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>()) Wake(mb);
        }

        /// <summary>OnDisable for go and the children that were active with it; those already inactive had theirs.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (!mb.m_Awake) continue;
                mb.StopAllCoroutines();
                if (mb.m_Enabled) Call(mb, "OnDisable");
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
        }

        internal static void SetEnabled(MonoBehaviour mb, bool enabled)
        {
            if (!mb.m_Awake) { Wake(mb); return; }
            // OnEnable or OnDisable is sent even when the GameObject is inactive in the hierarchy.
            // Unity sends these messages only while the object is active.
            Call(mb, enabled ? "OnEnable" : "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float delay) => s_Destroys.Add((obj, Time.time + delay));

        /// <summary>
        /// Destroying a Transform only marks it destroyed and leaves its GameObject and children in
        /// place. Unity refuses to destroy a Transform and logs an error.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c, active);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                else SceneManagement.SceneManager.s_Roots.Remove(go);
                go.m_Destroyed = true;
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_Awake && active && mb.m_Enabled) Call(mb, "OnDisable");
                mb.StopAllCoroutines();
                if (mb.m_Awake) Call(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            if (c is Collider col) Physics.s_Contacts.RemoveWhere(p => p.a == col || p.b == col);
            c.m_Destroyed = true;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!s_Methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                s_Methods[(type, name)] = m;
            }
            return m;
        }

        static void Call(MonoBehaviour mb, string name) => CallMethod(mb, name, null);

        /// <summary>Calls a method by name, as Unity's messages do; an exception is logged and the frame goes on.</summary>
        internal static object CallMethod(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator e) mb.StartCoroutine(e);
                return result;
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogError(ex.InnerException?.ToString());
                return null;
            }
        }

        /// <summary>Forgets every object and behaviour (a test starts a new player run in the same process).</summary>
        public static void Reset()
        {
            foreach (GameObject root in SceneManagement.SceneManager.s_Roots.ToArray()) root.m_Destroyed = true;
            SceneManagement.SceneManager.s_Roots.Clear();
            s_Behaviours.Clear();
            s_Destroys.Clear();
            Physics.s_Contacts.Clear();
            Time.Reset();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awake, m_Started;
        readonly List<(string method, float time, float repeat)> m_Invokes = new List<(string, float, float)>();
        readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public void Invoke(string methodName, float time) => m_Invokes.Add((methodName, Time.time + time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => m_Invokes.Add((methodName, Time.time + time, repeatRate));
        public void CancelInvoke() => m_Invokes.Clear();
        public void CancelInvoke(string methodName) => m_Invokes.RemoveAll(i => i.method == methodName);

        internal void RunInvokes()
        {
            foreach (var inv in m_Invokes.ToArray())
            {
                if (inv.time > Time.time + 1e-4f || !m_Invokes.Contains(inv)) continue;
                m_Invokes.Remove(inv);
                if (inv.repeat > 0) m_Invokes.Add((inv.method, inv.time + inv.repeat, inv.repeat));
                EngineLoop.CallMethod(this, inv.method, null);
                if (m_Destroyed) return;
            }
        }

        /// <summary>
        /// Neither StartCoroutine overload checks whether the GameObject is active, so a coroutine
        /// starts and runs its first step at once. Unity logs an error and starts nothing when the
        /// object is inactive.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(routine, null);
            m_Coroutines.Add(c);
            c.Resume(this);
            return c;
        }
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = EngineLoop.FindMethod(GetType(), methodName);
            if (m == null) return null;
            Coroutine c = new Coroutine((IEnumerator)m.Invoke(this, null), methodName);
            m_Coroutines.Add(c);
            c.Resume(this);
            return c;
        }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in m_Coroutines.Where(c => c.m_Method == methodName).ToArray()) c.m_Done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in m_Coroutines.Where(c => c.m_Stack.Contains(routine)).ToArray()) c.m_Done = true; }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in m_Coroutines) c.m_Done = true; m_Coroutines.Clear(); }

        internal void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in m_Coroutines.ToArray())
            {
                if (c.m_Done) { m_Coroutines.Remove(c); continue; }
                if (c.Ready(endOfFrame)) c.Resume(this);
                if (c.m_Done) m_Coroutines.Remove(c);
                if (m_Destroyed) return;
            }
        }
    }

    public abstract class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal readonly string m_Method;
        internal bool m_Done;
        object m_Wait;
        float m_WakeTime;
        int m_Frame;

        internal Coroutine(IEnumerator routine, string method) { m_Stack.Push(routine); m_Method = method; }

        internal bool Ready(bool endOfFrame)
        {
            if (m_Wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || m_Frame == Time.frameCount) return false;
            if (m_Wait is WaitForSeconds) return Time.time + 1e-4f >= m_WakeTime;
            if (m_Wait is Coroutine other) return other.m_Done;
            if (m_Wait is WWW www) return www.isDone;
            return true;
        }

        internal void Resume(MonoBehaviour owner)
        {
            m_Frame = Time.frameCount;
            while (!m_Done && m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogError(ex.ToString()); m_Done = true; return; }
                if (m_Done) return;
                if (!more) { m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
                m_Wait = y;
                if (y is WaitForSeconds w) m_WakeTime = Time.time + w.m_Seconds;
                return;
            }
            m_Done = true;
        }
    }
}
