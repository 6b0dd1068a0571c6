/*
 * Reads one double under its key; the shared array length is not used.
 */
using Sfs2X.Entities.Data;

public class DoubleParameter : HandlerParameter
{
	public double value;

	public DoubleParameter(string key) : base(key)
	{
	}

	public override void Read(SFSObject dataObj, ref int length)
	{
		value = dataObj.GetDoubleSafe(key);
	}
}
