/// <summary>
/// The size class of a find-item object and of the places that take it.
/// </summary>
public enum FindItemType
{
	Small,
	Normal,
	Big
}
