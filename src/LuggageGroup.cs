/// <summary>
/// The size group of an animal's bag.
/// </summary>
public enum LuggageGroup
{
	Big,
	Small
}
