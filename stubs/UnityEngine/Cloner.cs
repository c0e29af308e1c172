// A plain stand-in for the Unity engine: what Instantiate copies, and the empty containers serialization gives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        /// <summary>Types Unity serializes: primitives, enums, strings, engine objects and structs, [Serializable] classes, arrays and lists of them.</summary>
        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
            if (t.Assembly == engine) return t.IsValueType;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters && !typeof(Delegate).IsAssignableFrom(t);
        }
        static bool Element(Type e) => !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(e);
        static bool PlainClass(Type t) => t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsArray
            && !t.IsGenericType && Serializable(t);

        static bool NotSer(FieldInfo f) => f.IsDefined(typeof(NonSerializedAttribute), false);

        static IEnumerable<FieldInfo> OwnFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != engine; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsStatic && !f.IsInitOnly && !NotSer(f) && Serializable(f.FieldType)) yield return f;
        }

        /// <summary>Null serialized arrays and lists become empty, null [Serializable] classes new ones.</summary>
        internal static void Defaults(object target, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in OwnFields(target.GetType()))
            {
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (PlainClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object v = Activator.CreateInstance(t);
                    Defaults(v, depth + 1);
                    f.SetValue(target, v);
                }
            }
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Make(src, map, null);
            foreach (KeyValuePair<object, object> p in map)
                if (p.Key is Component c && !(c is Transform)) Copy(c, (Component)p.Value, map);
            root.name = src.name + "(Clone)";
            root.tr.localPosition = src.tr.position;
            root.tr.localRotation = src.tr.rotation;
            root.tr.localScale = src.tr.lossyScale;
            if (position.HasValue) root.tr.position = position.Value;
            if (rotation.HasValue) root.tr.rotation = rotation.Value;
            if (root.activeInHierarchy) World.Activate(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject Make(GameObject s, Dictionary<object, object> map, Transform parent)
        {
            GameObject g = new GameObject(s.name, s.tr.GetType()) { tag = s.tag, layer = s.layer };
            g.self = s.self;
            map[s] = g;
            map[s.tr] = g.tr;
            g.tr.localPosition = s.tr.localPosition;
            g.tr.localRotation = s.tr.localRotation;
            g.tr.localScale = s.tr.localScale;
            if (s.tr is RectTransform rs) ((RectTransform)g.tr).sizeDelta = rs.sizeDelta;
            if (parent != null) { g.tr.par = parent; parent.children.Add(g.tr); }
            foreach (Component c in s.comps)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in s.tr.children) Make(child.go, map, g.tr);
            return g;
        }

        static void Copy(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if (t.Assembly == engine) f.SetValue(to, Value(f.GetValue(from), map, 0));
                    else if (!f.IsInitOnly && !NotSer(f) && Serializable(f.FieldType)) f.SetValue(to, Value(f.GetValue(from), map, 0));
                }
            Defaults(to, 0);
        }

        static object Value(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || depth > 9) return v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object x in list) n.Add(Value(x, map, depth + 1));
                return n;
            }
            if (v is IDictionary d && t.Assembly == typeof(object).Assembly)
            {
                IDictionary n = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in d) n[e.Key] = Value(e.Value, map, depth + 1);
                return n;
            }
            if (t.Assembly != engine && t.Assembly != typeof(object).Assembly && Serializable(t))
            {
                object n = t.IsValueType ? v : RuntimeHelpers.GetUninitializedObject(t);
                // Every instance field not marked NonSerialized is copied, whatever its type, so a
                // dictionary inside a nested class carries over to the clone in this stub, unlike
                // Unity, which does not serialize dictionaries.
                for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
                    foreach (FieldInfo f in b.GetFields(Fields))
                        if (!f.IsStatic && !NotSer(f)) f.SetValue(n, Value(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }
    }
}
