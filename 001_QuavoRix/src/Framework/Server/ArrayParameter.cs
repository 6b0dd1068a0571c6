using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// An array value. A length reference keeps its own length and sets the one the following arrays get; a
/// required key that is missing is logged.
/// </summary>
public abstract class ArrayParameter<T> : HandlerParameter
{
	public T[] value = new T[0];
	readonly bool required;
	readonly bool lengthReference;

	protected ArrayParameter(string key, bool required, bool lengthReference) : base(key)
	{
		this.required = required;
		this.lengthReference = lengthReference;
	}

	protected abstract T[] Get(SFSObject dataObj, int length);

	public override void Read(SFSObject dataObj, ref int length)
	{
		if (required && (dataObj == null || !dataObj.ContainsKey(key)))
		{
			Debug.LogWarning("Missing key " + key);
		}

		value = Get(dataObj, lengthReference ? 0 : length);

		if (lengthReference)
		{
			length = value.Length;
		}
	}
}
