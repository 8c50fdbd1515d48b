/// <summary>
/// Where a car seats animal is. OnGround, the default, is an animal that has not had a seat yet.
/// </summary>
public enum AnimalStateGame1
{
	OnGround,
	Sitting,
	OnGroundWithASeat,
	Leaving
}
