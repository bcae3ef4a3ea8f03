/// <summary>
/// One palette colour as bytes, as System_Main.LoadClothColors reads it ("id r g b").
/// </summary>
public struct FastColor
{
	public byte r;
	public byte g;
	public byte b;
}
