/// <summary>
/// Where a wheel sits: one side bit and one axle bit, so VehicleWheel's IsLeftHand, IsFront and
/// the rest test single bits.
/// </summary>
[System.Flags]
public enum WheelAlignment
{
	Left = 1,
	Right = 2,
	Front = 4,
	Mid = 8,
	Rear = 16,
	LeftFront = Left | Front,
	RightFront = Right | Front
}
