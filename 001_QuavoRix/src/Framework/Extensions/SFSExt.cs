using System;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities.Data;

/// <summary>
/// Safe reads of SFS objects: a missing key or a value of another type gives the default ("" for
/// strings, an empty array for arrays). Arrays read with a length are padded with defaults or cut
/// to it, so arrays read in parallel can be indexed alike.
/// </summary>
public static class SFSExt
{
    public static bool GetBoolSafe(this ISFSObject o, string key) { return Get(o, key, k => o.GetBool(k), false); }
    public static int GetIntSafe(this ISFSObject o, string key) { return Get(o, key, k => o.GetInt(k), 0); }
    public static double GetDoubleSafe(this ISFSObject o, string key) { return Get(o, key, k => o.GetDouble(k), 0d); }
    public static float GetFloatSafe(this ISFSObject o, string key) { return Get(o, key, k => o.GetFloat(k), 0f); }
    public static long GetLongSafe(this ISFSObject o, string key) { return Get(o, key, k => o.GetLong(k), 0L); }
    public static short GetShortSafe(this ISFSObject o, string key) { return Get(o, key, k => o.GetShort(k), (short)0); }
    public static string GetUtfStringSafe(this ISFSObject o, string key) { return Get(o, key, k => o.GetUtfString(k), string.Empty); }

    public static int[] GetIntArraySafe(this ISFSObject o, string key, int len = 0) { return Arr(o, key, k => o.GetIntArray(k), len, 0); }
    public static string[] GetUtfStringArraySafe(this ISFSObject o, string key, int len = 0) { return Arr(o, key, k => o.GetUtfStringArray(k), len, string.Empty); }
    public static double[] GetDoubleArraySafe(this ISFSObject o, string key, int len = 0) { return Arr(o, key, k => o.GetDoubleArray(k), len, 0d); }
    public static bool[] GetBoolArraySafe(this ISFSObject o, string key, int len = 0) { return Arr(o, key, k => o.GetBoolArray(k), len, false); }
    public static short[] GetShortArraySafe(this ISFSObject o, string key, int len = 0) { return Arr(o, key, k => o.GetShortArray(k), len, (short)0); }
    public static float[] GetFloatArraySafe(this ISFSObject o, string key, int len = 0) { return Arr(o, key, k => o.GetFloatArray(k), len, 0f); }

    public static string GetDumpFull(this ISFSObject o) {
        return o == null ? "null" : o.GetDump();
    }

    public static string GetDumpFull(this BaseEvent evt) {
        if (evt == null) return "null";
        return evt.Type + "\n" + string.Join("\n", evt.Params.Select(p => "\t" + p.Key + ": " + (p.Value is ISFSObject o ? "\n" + o.GetDump() : Convert.ToString(p.Value))));
    }

    /// <summary>The common error message, then the error (in the current language when it is a key).</summary>
    public static string FormattedError(string error) {
        string message = Localization.CommonStrings.errorMessage;
        return string.IsNullOrEmpty(error) ? message : string.Format("{0}\n{1}", message, Localization.GetString(error, error, false));
    }

    static T Get<T>(ISFSObject o, string key, Func<string, T> get, T def) {
        if (o == null || key == null || !o.ContainsKey(key)) return def;
        try {
            T v = get(key);
            return v == null ? def : v;
        } catch (Exception) {
            return def;
        }
    }

    static T[] Arr<T>(ISFSObject o, string key, Func<string, T[]> get, int len, T pad) {
        T[] a = Get(o, key, get, new T[0]);
        if (len <= 0 || a.Length == len) return a;
        T[] r = new T[len];
        for (int i = 0; i < len; i++) r[i] = i < a.Length ? a[i] : pad;
        return r;
    }
}
