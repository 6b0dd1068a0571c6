// Script paths: "Type[#n].member[i].member…". Type is a component type (the first such component, or the n-th
// counted from 0, of all live objects, inactive ones included) or any type, whose static members are then read.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

class HostError : Exception { public HostError(string message) : base(message) { } }

class Ref
{
    public object value;          // what the path reaches (null for a static type)
    public Type type;             // declared type of the place, or the static type
    public Action<object> set;    // assigns the place (null for the path's start)
    public bool isStatic;
}

static class Paths
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static Ref Walk(string path)
    {
        var segs = path.Split('.');
        var (name, idx) = Segment(segs[0]);
        int h = name.IndexOf('#');
        var type = Scenes.FindType(h < 0 ? name : name.Substring(0, h)) ?? throw new HostError("no type " + name);
        var r = new Ref { type = type, isStatic = true };
        if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
        {
            var all = EngineLoop.AllObjects.SelectMany(g => type == typeof(GameObject) ? new object[] { g } : g.GetComponents(type)).ToList();
            int n = h < 0 ? 0 : (int)Conv(name.Substring(h + 1), typeof(int));
            if (n < all.Count) r = new Ref { value = all[n], type = type };
            else if (h >= 0) throw new HostError("no live " + name);
        }
        r = Index(r, idx, segs[0]);
        for (int i = 1; i < segs.Length; i++)
        {
            (name, idx) = Segment(segs[i]);
            var owner = r.value;
            if (owner == null && !r.isStatic) throw new HostError(string.Join(".", segs.Take(i)) + " is null");
            var m = Member(r.isStatic ? r.type : owner.GetType(), name, r.isStatic)
                ?? throw new HostError((r.isStatic ? "no static member " : "no member ") + name + " in " + (r.isStatic ? r.type : owner.GetType()).Name
                    + (r.isStatic && typeof(Component).IsAssignableFrom(r.type) ? " (and no live " + r.type.Name + ")" : ""));
            if (m is FieldInfo f) r = new Ref { value = f.GetValue(owner), type = f.FieldType, set = v => f.SetValue(owner, v) };
            else
            {
                var p = (PropertyInfo)m;
                r = new Ref { value = p.GetValue(owner), type = p.PropertyType, set = p.CanWrite ? v => p.SetValue(owner, v) : (Action<object>)null };
            }
            r = Index(r, idx, segs[i]);
        }
        return r;
    }

    // The object the path reaches (not a type).
    public static object Value(string path)
    {
        var r = Walk(path);
        if (r.isStatic) throw new HostError(typeof(Component).IsAssignableFrom(r.type) ? "no live " + r.type.Name : path + " is a type");
        return r.value;
    }

    static (string, int[]) Segment(string s)
    {
        var m = Regex.Match(s, @"^([^\[\]]+)((?:\[\d+\])*)$");
        if (!m.Success) throw new HostError("bad path part " + s);
        return (m.Groups[1].Value, Regex.Matches(m.Groups[2].Value, @"\d+").Select(x => int.Parse(x.Value)).ToArray());
    }

    static Ref Index(Ref r, int[] idx, string seg)
    {
        foreach (var i in idx)
        {
            if (!(r.value is IList list)) throw new HostError(seg + ": not an array or list");
            if (i >= list.Count) throw new HostError(seg + ": index " + i + " out of " + list.Count);
            var et = list is Array a ? a.GetType().GetElementType() : r.type.IsGenericType ? r.type.GetGenericArguments()[0] : typeof(object);
            r = new Ref { value = list[i], type = et, set = v => list[i] = v };
        }
        return r;
    }

    // A field or property by name (any visibility, base types too), exact case first.
    static MemberInfo Member(Type type, string name, bool staticOnly)
    {
        var flags = Any | BindingFlags.Static | (staticOnly ? 0 : BindingFlags.Instance);
        foreach (var cmp in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
            for (var t = type; t != null; t = t.BaseType)
            {
                var m = t.GetFields(flags).Cast<MemberInfo>().Concat(t.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0))
                    .FirstOrDefault(x => string.Equals(x.Name, name, cmp));
                if (m != null) return m;
            }
        return null;
    }

    public static MethodInfo Method(Type type, string name, int args, bool staticOnly)
    {
        var flags = Any | BindingFlags.Static | (staticOnly ? 0 : BindingFlags.Instance);
        for (var t = type; t != null; t = t.BaseType)
        {
            var ms = t.GetMethods(flags).Where(m => m.Name == name && !m.ContainsGenericParameters
                && m.GetParameters().Length >= args && m.GetParameters().Count(p => !p.IsOptional) <= args).OrderBy(m => m.IsPublic ? 0 : 1).ToArray();
            if (ms.Length > 0) return ms[0];
        }
        return null;
    }

    // A script word as a value of type t.
    public static object Conv(string s, Type t)
    {
        try
        {
            var u = Nullable.GetUnderlyingType(t);
            if (u != null) return s == "null" ? null : Conv(s, u);
            if (t == typeof(string) || t == typeof(object)) return s;
            if (s == "null" && !t.IsValueType) return null;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(bool)) return s == "1" || s.Equals("on", StringComparison.OrdinalIgnoreCase) || (s != "0" && !s.Equals("off", StringComparison.OrdinalIgnoreCase) && bool.Parse(s));
            if (typeof(IConvertible).IsAssignableFrom(t)) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            if (typeof(UnityEngine.Object).IsAssignableFrom(t)) { var v = Value(s); return v is GameObject g && t != typeof(GameObject) ? g.GetComponent(t) : v; }
            if (s.StartsWith("{")) return JsonUtility.FromJson(s, t);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is InvalidCastException) { }
        throw new HostError("can't read '" + s + "' as " + t.Name);
    }
}
