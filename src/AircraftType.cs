/// <summary>
/// The kinds of aircraft in flight control; each lands only at the terminal of its own kind.
/// </summary>
public enum AircraftType
{
	Red,
	Green,
	Blue,
	Yellow
}
