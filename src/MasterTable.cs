using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A master table of rows of T, each with a key: ParseData(IList) replaces the rows, ParseData(IDictionary) adds one
/// or replaces the row with the same key in place.
/// </summary>
public abstract class MasterTable<T> : IMasterData where T : class
{
	public List<T> list = new List<T>();

	// JSON: [row, ...], each row as Parse reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as Parse reads it.
	public void ParseData(IDictionary data)
	{
		T item = Parse(data);
		int key = Key(item);
		int index = list.FindIndex(x => Key(x) == key);
		if (index >= 0)
		{
			list[index] = item;
		}
		else
		{
			list.Add(item);
		}
	}

	protected abstract T Parse(IDictionary data);

	protected abstract int Key(T item);

	/// <summary>
	/// Returns null when no row has that key.
	/// </summary>
	protected T Find(int key)
	{
		return list.Find(item => Key(item) == key);
	}
}
