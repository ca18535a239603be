/// <summary>
/// Chooses whether a relative position is scaled by height or by width.
/// </summary>
public enum RelativePositionMode
{
	RelativeToHeight,
	RelativeToWidth
}
