// A plain stand-in for the Unity engine: the frame loop. EngineLoop is the one API here Unity does not have.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static void Step(float dt)
        {
            World.frame++;
            Time.Advance(dt);
            World.RunStarts();
            // FixedUpdate and the physics step run exactly once per step with this frame's time in
            // this stub, unlike Unity, which runs them on a fixed timestep, zero or more times a
            // frame.
            World.Broadcast("FixedUpdate");
            Physics2D.Simulate(Time.deltaTime);
            World.Broadcast("Update");
            World.RunCoroutines();
            World.Broadcast("LateUpdate");
            Input.NextFrame();
            World.FlushDestroy();
            SceneManager.Flush();
        }

        /// <summary>Destroys every object (DontDestroyOnLoad ones too) and clears time, input and the scene.</summary>
        public static void Reset()
        {
            foreach (GameObject g in World.objects)
            {
                g.destroyed = true;
                foreach (Component c in g.comps)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour m) m.StopAllCoroutines();
                }
            }
            World.objects.Clear();
            World.behaviours.Clear();
            World.colliders.Clear();
            World.bodies.Clear();
            World.toDestroy.Clear();
            World.frame = 0;
            Physics2D.Reset();
            Time.Reset();
            Input.ResetAll();
            SceneManager.Reset();
        }
    }

    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static int frame;

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour m) behaviours.Add(m);
            else if (c is Collider2D col) colliders.Add(col);
            else if (c is Rigidbody2D rb) bodies.Add(rb);
        }

        internal static void Activate(GameObject g)
        {
            foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour>().ToArray())
                if (!m.destroyed && g.activeInHierarchy) m.Activate();
            foreach (Transform c in g.tr.children.ToArray())
                if (c.go.self && c.go.activeInHierarchy) Activate(c.go);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour>().ToArray()) m.Deactivate();
            foreach (Transform c in g.tr.children.ToArray())
                if (c.go.self) Deactivate(c.go);
        }

        // Those made during another's Start start too; ones made during an Update start next frame.
        internal static void RunStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started || b.destroyed || !b.isActiveAndEnabled) continue;
                b.started = true;
                b.Call("Start");
            }
        }

        internal static void Broadcast(string message)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started && !b.destroyed && b.isActiveAndEnabled) b.Call(message);
            }
        }

        internal static void RunCoroutines()
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                List<Coroutine> rs = behaviours[i].routines;
                int count = rs.Count;
                for (int j = 0; j < count && j < rs.Count; j++)
                    if (rs[j].Ready) rs[j].Advance();
                rs.RemoveAll(c => c.done);
            }
        }

        internal static void FlushDestroy()
        {
            for (int i = 0; i < toDestroy.Count; i++) DestroyNow(toDestroy[i]);
            toDestroy.Clear();
            Compact();
        }

        internal static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
            bodies.RemoveAll(o => o.destroyed);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                List<GameObject> tree = new List<GameObject>();
                void Walk(GameObject x) { tree.Add(x); foreach (Transform c in x.tr.children) Walk(c.go); }
                Walk(g);
                foreach (GameObject x in tree)
                    foreach (MonoBehaviour m in x.comps.OfType<MonoBehaviour>().ToArray())
                        if (m.awoken && !m.destroyed) m.Call("OnDestroy");
                foreach (GameObject x in tree)
                {
                    x.destroyed = true;
                    foreach (Component c in x.comps) { c.destroyed = true; if (c is MonoBehaviour m) m.StopAllCoroutines(); }
                }
                g.tr.par?.children.Remove(g.tr);
            }
            else if (o is Component c)
            {
                if (c is Transform) { System.Console.Error.WriteLine("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is MonoBehaviour m)
                {
                    m.Deactivate();
                    if (m.awoken) m.Call("OnDestroy");
                }
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }
    }
}
