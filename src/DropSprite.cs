using UnityEngine;

/// <summary>
/// The sprite that draws a drop on the board (a coin's face and its "_plus" overlay, a falling
/// drop); it is an NGUI sprite whose name is one of drop_1 .. drop_5 with an optional "_plus".
/// </summary>
public class DropSprite : UISprite
{
}
