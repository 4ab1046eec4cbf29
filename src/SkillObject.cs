/// <summary>
/// A skill as the deck screens show it: its number, name and the attack order it needs.
/// </summary>
public class SkillObject
{
	public int no;

	public string name;

	public ActionType[] combo;
}
