using System;
using System.Collections;

/// <summary>
/// A master table whose rows are kept as the server sent them ({"id":1, ...}), keyed by "id".
/// </summary>
public abstract class RawMasterTable : MasterTable<IDictionary>
{
	protected override IDictionary Parse(IDictionary data)
	{
		return data;
	}

	protected override int Key(IDictionary item)
	{
		return Convert.ToInt32(item["id"]);
	}
}
