using System.Collections.Generic;
using Sfs2X.Entities.Data;

/// <summary>
/// A server message read through parameters: the constructor lets the subclass register them (AddParameters),
/// then each reads its key in the order registered. An array registered as length reference sets the length
/// the arrays registered after it are padded (or cut) to, so parallel arrays can be indexed alike.
/// </summary>
public class HandlerModel
{
	public List<HandlerParameter> parameters = new List<HandlerParameter>();

	public HandlerModel(SFSObject dataObj)
	{
		AddParameters();

		int length = 0;
		foreach (var p in parameters)
		{
			p.Read(dataObj, ref length);
		}
	}

	public virtual void AddParameters()
	{
	}
}
