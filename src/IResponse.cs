using System.Collections;

/// <summary>
/// A server answer that a data class reads from its JSON object.
/// </summary>
public interface IResponse
{
	void ParseData(IDictionary data);
}
