/// <summary>
/// Plain record of a present in the present scene. The constructor's defaults match the field
/// initialisers, and sampledatas holds one sample entry.
/// </summary>
public class PresentScenePresentData{
	
	public static PresentScenePresentData[] sampledatas = new PresentScenePresentData[1]{
		new PresentScenePresentData(1, 0, 1, "Title", "test"),
	};

	public int type = 1;
	public int id;
	public string title = "タイトル";
	public string message = "message";
	public int impo = 0;
	
	public PresentScenePresentData(
		int tp = 1,
		int i = 0,
		int im = 0,
		string tt = "タイトル",
		string m = "message"
	){
		type = tp;
		id = i;
		title = tt;
		message = m;
		impo = im;
	}

}
