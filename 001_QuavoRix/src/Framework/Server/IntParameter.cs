/*
 * Reads one int under its key; the shared array length goes unused.
 */
using Sfs2X.Entities.Data;

public class IntParameter : HandlerParameter
{
	public int value;

	public IntParameter(string key) : base(key)
	{
	}

	public override void Read(SFSObject dataObj, ref int length)
	{
		value = dataObj.GetIntSafe(key);
	}
}
