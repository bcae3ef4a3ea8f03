/// <summary>
/// Receives System_InputAction's action events.
/// </summary>
public interface IActionInputListener
{
	void OnInputAction(TypeActionInput actionInputType, string actionName, float value);
}
