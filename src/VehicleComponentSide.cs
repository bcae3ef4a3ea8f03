/// <summary>
/// Side of the vehicle a VehicleComponent sits on.
/// </summary>
public enum VehicleComponentSide
{
}
