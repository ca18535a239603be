public enum CharacterDirection
{
	forward,
	right,
	back,
	left
}
