/// <summary>
/// Told by System_Settings when a setting changes; name is the setting's key.
/// </summary>
public interface IListener_Settings
{
	void OnSettingsChanged(string name);
}
