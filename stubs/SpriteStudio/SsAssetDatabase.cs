// Stand-in for the SpriteStudio player's animation database (see DESIGN.md): animations by name.
using System.Collections.Generic;
using UnityEngine;

public class SsAssetDatabase : MonoBehaviour {

	public List<SsAnimation> animeList = new List<SsAnimation> ();

	static SsAssetDatabase instance;

	public static SsAssetDatabase Instance {
		get {
			if (instance == null) {
				instance = new GameObject ("SpriteStudioDatabase").AddComponent<SsAssetDatabase> ();
			}
			return instance;
		}
	}

	void Awake () {
		if (instance == null) {
			instance = this;
		}
	}

	public void AddAnime (SsAnimation anime) {
		if (anime != null && !animeList.Contains (anime)) {
			animeList.Add (anime);
		}
	}

	/// <summary>The exported animation of that name; the stand-in database holds one for every name asked.</summary>
	public SsAnimation GetAnime (string name) {
		foreach (SsAnimation anime in animeList) {
			if (anime != null && anime.name == name) {
				return anime;
			}
		}
		SsAnimation made = new SsAnimation (name);
		animeList.Add (made);
		return made;
	}
}
