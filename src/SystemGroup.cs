/// <summary>
/// Group a system loads and unloads with (static __group of a system); systems without one are
/// Default.
/// </summary>
public enum SystemGroup
{
	Default,
	Engine,
	Game
}
