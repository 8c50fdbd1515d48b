/// <summary>
/// The kinds of stamp at the passport desk; a passport accepts only the stamp of its own kind.
/// </summary>
public enum StampType
{
	Circle,
	Square,
	Triangle,
	Star
}
