/// <summary>
/// Keeps the map's AirDropManager, which registers itself on Start, for the match to call.
/// </summary>
public class System_AirDrop : ISystem
{
	public static SystemGroup __group = SystemGroup.Game;

	public static AirDropManager airDropMgr;

	public override void Unload()
	{
		base.Unload();
		airDropMgr = null;
	}
}
