/// <summary>
/// The airport's animals. None, the default, means no animal: an empty minigame slot, or no big
/// animal scene ("biganimal" + the lower-cased name) to load. Saved by name, so names must stay.
/// </summary>
public enum AnimalType
{
	None,
	Hippo,
	Coon,
	Cow,
	Bear,
	Monkey,
	Elephant
}
