// Stand-in for the Unity engine (UnityEngine): JsonUtility over System.Text.Json, reading and writing the fields Unity serializes.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>
    /// Serializes with System.Text.Json, where each object type's contract is rebuilt from the
    /// fields SerializedFields selects, base-class fields first, and FromJsonOverwrite sets those
    /// same fields one at a time from a parsed document.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = Options(false), pretty = Options(true);

        static JsonSerializerOptions Options(bool indented) => new JsonSerializerOptions
        {
            WriteIndented = indented,
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { Fields } },
        };

        static void Fields(JsonTypeInfo ti)
        {
            if (ti.Kind != JsonTypeInfoKind.Object || (ti.Type.Namespace ?? "").StartsWith("System")) return;
            ti.Properties.Clear();
            foreach (var f in SerializedFields(ti.Type))
            {
                var p = ti.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = o => f.GetValue(o);
                p.Set = (o, v) => f.SetValue(o, v);
                ti.Properties.Add(p);
            }
            if (ti.CreateObject == null && !ti.Type.IsAbstract && !ti.Type.IsValueType) ti.CreateObject = () => Activator.CreateInstance(ti.Type, true);
        }

        /// <summary>
        /// No [Serializable] check is made, so fields of a nested class that lacks that attribute
        /// are written and read here, unlike Unity's JsonUtility, which skips them.
        /// </summary>
        static System.Collections.Generic.IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var stack = new System.Collections.Generic.List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                stack.InsertRange(0, Array.FindAll(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), f =>
                    (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && !f.IsInitOnly && !typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType)));
            return stack;
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : options);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) => string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type, options);
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            using var doc = JsonDocument.Parse(json);
            foreach (var f in SerializedFields(objectToOverwrite.GetType()))
                if (doc.RootElement.TryGetProperty(f.Name, out var v)) f.SetValue(objectToOverwrite, v.Deserialize(f.FieldType, options));
        }
    }
}
