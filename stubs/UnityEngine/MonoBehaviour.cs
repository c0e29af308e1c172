// A plain stand-in for the Unity engine: MonoBehaviour, coroutines, wait instructions and message lookup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (go == null || !go.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = this, lastFrame = World.frame };
            c.stack.Push(routine);
            routines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines) c.done = true;
            routines.Clear();
        }

        internal void Call(string message) => Messages.Send(this, message);

        internal void Activate()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (enabled && !onEnabled && !destroyed && go.activeInHierarchy) { onEnabled = true; Call("OnEnable"); }
        }

        internal void Deactivate()
        {
            if (onEnabled) { onEnabled = false; Call("OnDisable"); }
            StopAllCoroutines();
        }

        internal override void EnabledChanged()
        {
            if (!awoken || destroyed || !go.activeInHierarchy) return;
            if (enabled && !onEnabled) { onEnabled = true; Call("OnEnable"); }
            else if (!enabled && onEnabled) { onEnabled = false; Call("OnDisable"); }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double waitUntil = double.MinValue;
        internal Coroutine waitFor;
        internal bool done;
        internal int lastFrame;

        internal Coroutine() { }

        internal bool Ready => !done && lastFrame != World.frame && (waitFor == null || waitFor.done)
            && Time.timeD >= waitUntil - 1e-5;

        /// <summary>Runs the routine up to its next yield; the wait state lives here, not in the yielded instance.</summary>
        internal void Advance()
        {
            lastFrame = World.frame;
            waitFor = null;
            waitUntil = double.MinValue;
            while (!done)
            {
                if (stack.Count == 0) { done = true; return; }
                IEnumerator e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Messages.Log(ex); done = true; return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is WaitForSeconds w) waitUntil = Time.timeD + w.seconds;
                else if (y is Coroutine other) waitFor = other;
                // Any other yielded value, an AsyncOperation included, waits only until the next
                // frame in this stub, whereas Unity holds a coroutine that yields an
                // AsyncOperation until that operation is done.
                return;
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Finds engine messages by name on the real type, private and inherited ones too.</summary>
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo Lookup(Type type, string name, int count)
        {
            if (cache.TryGetValue((type, name, count), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == count) { found = m; break; }
                if (found != null) break;
            }
            return cache[(type, name, count)] = found;
        }

        internal static MethodInfo Find(Type type, string name, object value) =>
            (value != null ? Lookup(type, name, 1) : null) ?? Lookup(type, name, 0) ?? Lookup(type, name, 1);

        internal static void Send(MonoBehaviour target, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = withArg ? (Lookup(target.GetType(), name, 1) ?? Lookup(target.GetType(), name, 0)) : Lookup(target.GetType(), name, 0);
            if (m != null) Invoke(target, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        internal static void Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (r is IEnumerator e && target is MonoBehaviour mb && mb.go.activeInHierarchy) mb.StartCoroutine(e);
            }
            catch (Exception ex) { Log(ex); }
        }

        /// <summary>As Unity does, an exception in a script is logged and the frame goes on.</summary>
        internal static void Log(Exception ex) =>
            Console.Error.WriteLine(string.Join("\n", ex.ToString().Split('\n').Where(l => !l.Contains("System.Reflection."))));
    }
}
