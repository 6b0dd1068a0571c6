/*
 * Supplies the float reader for ArrayParameter, which passes 0 for a length reference and
 * otherwise the shared length.
 */
using Sfs2X.Entities.Data;

public class FloatArrayParameter : ArrayParameter<float>
{
	public FloatArrayParameter(string key, bool required = false, bool lengthReference = false) : base(key, required, lengthReference)
	{
	}

	protected override float[] Get(SFSObject dataObj, int length)
	{
		return dataObj.GetFloatArraySafe(key, length);
	}
}
