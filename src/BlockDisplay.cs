/// <summary>
/// Bit flags, one per cube face, combined into Block.display to mark visible faces.
/// </summary>
public enum BlockDisplay
{
	showTop = 1,
	showRight = 2,
	showLeft = 4,
	showBottom = 8,
	showBack = 16,
	showFront = 32
}
