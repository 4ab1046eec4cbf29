// Stand-in for the SpriteStudio player's key-frame value interface (see DESIGN.md).

public interface SsAttrValueInterface {
}
