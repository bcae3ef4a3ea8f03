/// <summary>
/// A door starts closed.
/// </summary>
public enum DoorState
{
	Closed,
	Opening,
	Open,
	Closing
}
