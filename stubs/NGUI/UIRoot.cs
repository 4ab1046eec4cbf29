// Stand-in for the NGUI library's UIRoot (see DESIGN.md): the UI's fixed height in virtual pixels.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}
