/// <summary>
/// Kind of a VehicleComponent; doors give the exit points.
/// </summary>
public enum VehicleComponentType
{
	Door
}
