// Stand-in for the SmartFoxServer client API: SFSObject, a typed key-value store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		bool ContainsKey(string key);
		string[] GetKeys();
		string GetDump();
		void PutInt(string key, int val);
		void PutUtfString(string key, string val);
		void PutBool(string key, bool val);
		void PutDouble(string key, double val);
		void PutLong(string key, long val);
		void PutShort(string key, short val);
		void PutByte(string key, byte val);
		void PutFloat(string key, float val);
		void PutIntArray(string key, int[] val);
		void PutUtfStringArray(string key, string[] val);
		void PutDoubleArray(string key, double[] val);
		int GetInt(string key);
		string GetUtfString(string key);
		bool GetBool(string key);
		double GetDouble(string key);
		long GetLong(string key);
		short GetShort(string key);
		float GetFloat(string key);
		int[] GetIntArray(string key);
		string[] GetUtfStringArray(string key);
		double[] GetDoubleArray(string key);
		bool[] GetBoolArray(string key);
		short[] GetShortArray(string key);
		float[] GetFloatArray(string key);
	}

	public class SFSObject : ISFSObject
	{
		// Missing key: every getter returns the type's default (0, false, null), as callers read optional keys unguarded.
		// Another type: numbers (and number arrays) convert between numeric types; anything else throws InvalidCastException.
		readonly Dictionary<string, object> data = new Dictionary<string, object>();

		public bool ContainsKey(string key) { return data.ContainsKey(key); }
		public string[] GetKeys() { return data.Keys.ToArray(); }

		internal void Put(string key, object val) { data[key] = val; }
		public void PutInt(string key, int val) { data[key] = val; }
		public void PutUtfString(string key, string val) { data[key] = val; }
		public void PutBool(string key, bool val) { data[key] = val; }
		public void PutDouble(string key, double val) { data[key] = val; }
		public void PutLong(string key, long val) { data[key] = val; }
		public void PutShort(string key, short val) { data[key] = val; }
		public void PutByte(string key, byte val) { data[key] = val; }
		public void PutFloat(string key, float val) { data[key] = val; }
		public void PutIntArray(string key, int[] val) { data[key] = val; }
		public void PutUtfStringArray(string key, string[] val) { data[key] = val; }
		public void PutDoubleArray(string key, double[] val) { data[key] = val; }

		public int GetInt(string key) { return Num<int>(key); }
		public double GetDouble(string key) { return Num<double>(key); }
		public long GetLong(string key) { return Num<long>(key); }
		public short GetShort(string key) { return Num<short>(key); }
		public float GetFloat(string key) { return Num<float>(key); }
		public bool GetBool(string key) { return data.TryGetValue(key, out var v) ? (bool) v : false; }
		public string GetUtfString(string key) { return data.TryGetValue(key, out var v) ? (string) v : null; }
		public string[] GetUtfStringArray(string key) { return Arr<string>(key); }
		public bool[] GetBoolArray(string key) { return Arr<bool>(key); }
		public int[] GetIntArray(string key) { return Arr<int>(key); }
		public double[] GetDoubleArray(string key) { return Arr<double>(key); }
		public short[] GetShortArray(string key) { return Arr<short>(key); }
		public float[] GetFloatArray(string key) { return Arr<float>(key); }

		static bool IsNum(object v) { return v is int || v is long || v is short || v is byte || v is double || v is float; }

		static T ToNum<T>(object v)
		{
			if (!IsNum(v)) throw new InvalidCastException("Not a number: " + v);
			return (T) Convert.ChangeType(v, typeof(T));
		}

		T Num<T>(string key) { return data.TryGetValue(key, out var v) ? ToNum<T>(v) : default(T); }

		// An empty array reads as an empty array of any type (JSON's [] has no element type).
		T[] Arr<T>(string key)
		{
			if (!data.TryGetValue(key, out var v) || v is T[]) return (T[]) v;
			if (v is Array a && (a.Length == 0 || typeof(T) != typeof(string) && typeof(T) != typeof(bool))) return a.Cast<object>().Select(ToNum<T>).ToArray();
			throw new InvalidCastException("Not a " + typeof(T).Name + " array: " + key);
		}

		public string GetDump() { var sb = new StringBuilder(); Dump(sb, "\t"); return sb.ToString(); }

		void Dump(StringBuilder sb, string indent)
		{
			foreach (var kv in data)
			{
				var v = kv.Value;
				sb.Append(indent).Append('(').Append(v == null ? "null" : v.GetType().Name).Append(") ").Append(kv.Key).Append(": ");
				if (v is SFSObject o) { sb.AppendLine(); o.Dump(sb, indent + "\t"); }
				else if (v is Array a) sb.AppendLine("[" + string.Join(", ", a.Cast<object>().Select(e => e is SFSObject so ? "{" + so.GetDump().Trim() + "}" : Convert.ToString(e, System.Globalization.CultureInfo.InvariantCulture))) + "]");
				else sb.AppendLine(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
			}
		}
	}
}
