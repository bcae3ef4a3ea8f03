/// <summary>
/// The handling presets GTASAHandling.LoadHandling knows.
/// </summary>
public enum GTASAHandler
{
	Infernus,
	Huntley,
	Elegy,
	Bike,
	Admiral,
	A45
}
