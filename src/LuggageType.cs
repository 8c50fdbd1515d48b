/// <summary>
/// The suitcases of the find luggage game, named colour_size: LuggageHandler picks a group's types
/// by the part after '_' ("big" or "small"); the special ones are in neither group. A name is also
/// the name of the balloon's icon clip.
/// </summary>
public enum LuggageType
{
	black_big,
	black_small,
	chair_special,
	paper_special
}
