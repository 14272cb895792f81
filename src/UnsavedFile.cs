using System.Collections.Generic;

/// <summary>
/// Save file held in memory only, e.g. a copy of a cloud dataset; Save writes nothing.
/// </summary>
public class UnsavedFile : SaveFile
{
	public UnsavedFile(Dictionary<string, string> data) : base(data)
	{
	}

	public override void Save()
	{
	}
}
