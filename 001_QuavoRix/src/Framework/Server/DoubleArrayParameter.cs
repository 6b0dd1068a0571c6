/*
 * Supplies the double reader for ArrayParameter, which passes 0 for a length reference and
 * otherwise the shared length.
 */
using Sfs2X.Entities.Data;

public class DoubleArrayParameter : ArrayParameter<double>
{
	public DoubleArrayParameter(string key, bool required = false, bool lengthReference = false) : base(key, required, lengthReference)
	{
	}

	protected override double[] Get(SFSObject dataObj, int length)
	{
		return dataObj.GetDoubleArraySafe(key, length);
	}
}
