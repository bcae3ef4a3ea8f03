/// <summary>
/// Source of an input bind: a KeyCode name, an input axis name, or a CustomInputCode name.
/// </summary>
public enum InputType
{
	None,
	UnityKey,
	UnityAxis,
	CustomInput
}
