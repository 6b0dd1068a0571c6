using Sfs2X.Entities.Data;

/// <summary>
/// One value of a HandlerModel, read from its key. length is the length of the parallel arrays read so far.
/// </summary>
public abstract class HandlerParameter
{
	public readonly string key;

	protected HandlerParameter(string key)
	{
		this.key = key;
	}

	public abstract void Read(SFSObject dataObj, ref int length);
}
