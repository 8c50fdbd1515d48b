/// <summary>
/// The minigames. A value's lower-cased name is the name of its scene, and every name holds
/// "minigame" so that its play is recorded by MinigameStatistics. None, the default, means no
/// minigame. Saved by name, so names must stay.
/// </summary>
public enum MinigameType
{
	None,
	MiniGame1CarSeats,
	MiniGame2FindLuggage,
	MiniGame3PassportQueue,
	MiniGame4LuggageCar,
	MiniGame5FlightControl,
	MiniGame6WashPlane,
	MiniGame7SecurityCheck,
	MiniGame9Maze,
	MiniGame10Phone,
	MiniGame11FindItem
}
