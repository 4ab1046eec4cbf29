namespace DeckScene
{
	/// <summary>
	/// Values of DeckViewController.isPlayingTut.
	/// </summary>
	public static class TutorialState
	{
		public const int PLAYING_EVOLUTION = 4;
	}
}

// Imported by the deck pages; it holds nothing they use.
namespace DeckScene.Message
{
}
