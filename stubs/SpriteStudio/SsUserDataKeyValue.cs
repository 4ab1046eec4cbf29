// Stand-in for the SpriteStudio player's user-data key value (see DESIGN.md).

public class SsUserDataKeyValue : SsAttrValueInterface {

	public string String;

	internal SsUserDataKeyValue (string value) {
		String = value;
	}
}
