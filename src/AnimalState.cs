/// <summary>
/// Where a luggage animal is: walking in, waiting for its suitcase, or leaving with it.
/// </summary>
public enum AnimalState
{
	walking,
	waiting,
	gotluggage
}
