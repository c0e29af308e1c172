// A plain stand-in for the Unity engine: GameObject, Component and Behaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform tr;
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true, dontDestroy;

        public GameObject(string name) : this(name, typeof(Transform)) { }
        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            tr = (Transform)Activator.CreateInstance(transformType, true);
            tr.go = this;
            comps.Add(tr);
            World.objects.Add(this);
        }

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when it is
        /// given a tag that is not defined.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (tr.parent == null || tr.parent.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool parentActive = tr.parent == null || tr.parent.go.activeInHierarchy;
            self = value;
            if (!parentActive) return;
            if (value) World.Activate(this); else World.Deactivate(this);
        }

        /// <summary>
        /// Matches the whole name only in this stub, unlike Unity, where a name containing slashes
        /// is read as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            World.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// FindGameObjectsWithTag likewise gives an empty array where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            World.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            World.objects.Where(g => !g.destroyed && g.activeInHierarchy && g.tag == tag).ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (CustomAttributeData a in type.GetCustomAttributesData())
                if (a.AttributeType.Name == "RequireComponent")
                    foreach (CustomAttributeTypedArgument arg in a.ConstructorArguments)
                        if (arg.Value is Type req && GetComponent(req) == null) AddComponent(req);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(tr)) return tr;
                Transform old = tr;
                tr = (Transform)Activator.CreateInstance(type, true);
                tr.go = this;
                tr.TakeOver(old);
                comps[0] = tr;
                return tr;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Cloner.Defaults(c, 0);
            if (c is MonoBehaviour m && activeInHierarchy) m.Activate();
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            World.Register(c);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => comps.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            void Walk(GameObject g)
            {
                if (!g.activeInHierarchy) return;
                list.AddRange(g.GetComponents<T>());
                foreach (Transform c in g.tr.children) Walk(c.go);
            }
            Walk(this);
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value)
        {
            bool any = false;
            foreach (MonoBehaviour m in comps.OfType<MonoBehaviour>().ToArray())
            {
                if (m.destroyed) continue;
                MethodInfo mi = Messages.Find(m.GetType(), methodName, value);
                if (mi == null) continue;
                any = true;
                object[] args = null;
                if (mi.GetParameters().Length == 1)
                {
                    Type p = mi.GetParameters()[0].ParameterType;
                    object v = value;
                    if (v != null && !p.IsInstanceOfType(v) && v is IConvertible) v = Convert.ChangeType(v, p);
                    if (v == null && p.IsValueType) v = Activator.CreateInstance(p);
                    args = new[] { v };
                }
                Messages.Invoke(m, mi, args);
            }
            if (!any) Console.Error.WriteLine("SendMessage " + methodName + " has no receiver on " + name + "!");
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        protected internal Component() { }
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public string tag { get => go.tag; set => go.tag = value; }
        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInParent<T>()
        {
            // Climbs through inactive parents too in this stub, unlike Unity, whose
            // GetComponentInParent by default finds components only on active objects.
            for (Transform t = go.tr; t != null; t = t.parent)
            {
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        bool on = true;
        protected internal Behaviour() { }
        public bool enabled
        {
            get => on;
            set { if (on == value) return; on = value; EnabledChanged(); }
        }
        public bool isActiveAndEnabled => on && go != null && go.activeInHierarchy;
        internal virtual void EnabledChanged() { }
    }
}
