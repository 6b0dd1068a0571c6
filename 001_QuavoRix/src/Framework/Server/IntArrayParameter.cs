/*
 * Supplies the int reader for ArrayParameter: 0 as length for a length reference, otherwise the
 * shared length.
 */
using Sfs2X.Entities.Data;

public class IntArrayParameter : ArrayParameter<int>
{
	public IntArrayParameter(string key, bool required = false, bool lengthReference = false) : base(key, required, lengthReference)
	{
	}

	protected override int[] Get(SFSObject dataObj, int length)
	{
		return dataObj.GetIntArraySafe(key, length);
	}
}
