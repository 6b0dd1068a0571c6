/*
 * Reads a UTF string array from the SFS object under key, with the length handed in by the caller.
 */
using Sfs2X.Entities.Data;

public class StringArrayParameter : ArrayParameter<string>
{
	public StringArrayParameter(string key, bool required = false, bool lengthReference = false) : base(key, required, lengthReference)
	{
	}

	protected override string[] Get(SFSObject dataObj, int length)
	{
		return dataObj.GetUtfStringArraySafe(key, length);
	}
}
