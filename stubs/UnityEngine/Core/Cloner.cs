// Stand-in for the Unity engine (UnityEngine): what Unity's serializer does to components (default field values, Instantiate copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;

        // Fields Unity serializes: public or [SerializeField], not static/readonly/[NonSerialized]; every stored field of engine types.
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var x in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!x.IsInitOnly && !x.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(x.FieldType)
                        && (x.IsPublic || x.IsDefined(typeof(SerializeField), false) || t.Assembly == engine)
                        && Serializable(x.FieldType))
                        list.Add(x);
            return fieldCache[type] = list.ToArray();
        }

        static bool PlainClass(Type t) => t.IsClass && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(string)
            && !(t.Namespace ?? "").StartsWith("System")
            && (t.IsDefined(typeof(SerializableAttribute), false) || (t.Assembly == engine && t.GetConstructor(Type.EmptyTypes) != null));

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || typeof(Object).IsAssignableFrom(t) || PlainClass(t)
                || (t.IsValueType && (t.Assembly == engine || t.IsDefined(typeof(SerializableAttribute), false)));
        }

        // AddComponent: null strings become "", null lists/arrays empty, null serializable plain classes new instances.
        internal static void FillDefaults(object o, int depth = 0)
        {
            // Nested plain classes are filled only down to depth 7 in this stub, while Unity's
            // serializer goes down to its depth limit of 10.
            if (depth > 7) return;
            foreach (var f in Fields(o.GetType()))
            {
                var t = f.FieldType;
                var cur = f.GetValue(o);
                if (cur != null) { if (PlainClass(cur.GetType())) FillDefaults(cur, depth + 1); continue; }
                object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
                    : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || PlainClass(t) ? New(t) : null;
                if (v == null) continue;
                if (PlainClass(t)) FillDefaults(v, depth + 1);
                f.SetValue(o, v);
            }
        }

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        internal static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 p, Quaternion r)? at)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.go;
            if (srcGo == null)
            {
                var copy = (Object)New(original.GetType());
                var m = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = copy };
                CopyFields(original, copy, m, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = Build(srcGo, map);
            foreach (var kv in map.ToArray()) if (kv.Key is Component c) CopyFields(c, kv.Value, map, 0);
            root.name = srcGo.name + "(Clone)";
            var rt = root.transform;
            if (at != null)
            {
                rt.SetParent(parent, false);
                rt.position = at.Value.p; rt.rotation = at.Value.r;
            }
            else if (parent == null) { rt.position = srcGo.transform.position; rt.rotation = srcGo.transform.rotation; }
            else
            {
                if (worldStays) { var p = srcGo.transform.position; var r = srcGo.transform.rotation; rt.SetParent(parent, false); rt.position = p; rt.rotation = r; }
                else rt.SetParent(parent, false);
            }
            Activate(root);
            return (Object)map[original];
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
            g.activeSelfFlag = src.activeSelfFlag;
            map[src] = g;
            foreach (var c in src.components)
                if (!c.destroyed) map[c] = c is Transform ? g.transform : g.AddRaw(c.GetType());
            foreach (var t in src.transform.children)
            {
                var child = Build(t.go, map);
                child.transform.parentT = g.transform;
                g.transform.children.Add(child.transform);
            }
            return g;
        }

        static void Activate(GameObject g)
        {
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour b && !b.destroyed) { EngineLoop.behaviours.Add(b); b.Refresh(); }
            foreach (var t in g.transform.children.ToArray()) Activate(t.go);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
        }

        static object CopyValue(object v, Type type, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || type.IsPrimitive || type.IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // Past depth 7 a value is copied as null here, a shallower cut than Unity's
            // serialization depth limit of 10.
            if (depth > 7) return null;
            if (v is Array a)
            {
                var et = a.GetType().GetElementType();
                var r = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1), i);
                return r;
            }
            if (v is IList l && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = type.GetGenericArguments()[0];
                var r = (IList)Activator.CreateInstance(type);
                foreach (var x in l) r.Add(CopyValue(x, et, map, depth + 1));
                return r;
            }
            var vt = v.GetType();
            if (vt.IsValueType && vt.Assembly == engine) return v;
            var copy = vt.IsValueType ? v : New(vt);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
