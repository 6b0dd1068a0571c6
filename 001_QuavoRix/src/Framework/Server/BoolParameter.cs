/*
 * Reads one bool under its key and leaves the shared array length unused.
 */
using Sfs2X.Entities.Data;

public class BoolParameter : HandlerParameter
{
	public bool value;

	public BoolParameter(string key) : base(key)
	{
	}

	public override void Read(SFSObject dataObj, ref int length)
	{
		value = dataObj.GetBoolSafe(key);
	}
}
