/// <summary>
/// The squirrel's states, in the order it goes through them.
/// </summary>
public enum SquirrelState
{
	sleeping,
	preshocked,
	shocked,
	running
}
