/// <summary>
/// How an action fired: first frame held, release, or every frame while held.
/// </summary>
public enum TypeActionInput
{
	OnDown,
	OnUp,
	Hold
}
