/// <summary>
/// Breaks a string into numInLine-character lines, each ending in a newline; 40 characters at 19
/// give 19, 19, 2.
/// </summary>
public class StringUtil
{

	public static string ConvertToLines(string x, int numInLine = 19)
	{
		int i = 0;
		string answer = string.Empty;
		while(true)
		{
			int length = numInLine;
			if(x.Length - i < numInLine) length = x.Length - i;
			string sp1 = x.Substring(i, length);
			i = i + sp1.Length;
			answer = answer + sp1;
			answer = answer + "\n";
			
			if(i >= x.Length) break;
		}
		return answer;
	}
}
