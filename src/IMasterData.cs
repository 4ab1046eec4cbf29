using System.Collections;

/// <summary>
/// A master table. ParseData(IList) replaces the table with the rows given (a JSON array of row
/// objects); ParseData(IDictionary) adds one row, or replaces the row with the same key. Tables
/// that look up other tables while parsing need those parsed first: artResult before unitArt and
/// leaderArt, quest before place, place before area, area before world.
/// </summary>
public interface IMasterData
{
	void ParseData(IList data);

	void ParseData(IDictionary data);
}
