/*
 * Reads the UTF string stored under key into value, which starts out as an empty string.
 */
using Sfs2X.Entities.Data;

public class StringParameter : HandlerParameter
{
	public string value = string.Empty;

	public StringParameter(string key) : base(key)
	{
	}

	public override void Read(SFSObject dataObj, ref int length)
	{
		value = dataObj.GetUtfStringSafe(key);
	}
}
