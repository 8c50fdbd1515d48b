using System.Collections.Generic;

/// <summary>
/// Draws random items from a list without repeating one until all have been drawn; then every item
/// is back in the draw. An empty list gives default(T).
/// </summary>
public class RandomList<T>
{
	private List<T> source;
	/// <summary>
	/// The items not drawn since the last refill.
	/// </summary>
	private List<T> remaining;

	/// <summary>
	/// Keeps its own copy, so later changes to the given list do not reach it.
	/// </summary>
	public RandomList(List<T> source)
	{
		this.source = new List<T>(source);
		remaining = new List<T>(source);
	}

	public T GetAny()
	{
		if (remaining.Count == 0)
		{
			remaining.AddRange(source);
		}
		if (remaining.Count == 0)
		{
			return default(T);
		}
		int index = UnityEngine.Random.Range(0, remaining.Count);
		T item = remaining[index];
		remaining.RemoveAt(index);
		return item;
	}

	/// <summary>
	/// Takes the item out of the current draw only; it is back after the next refill.
	/// </summary>
	public void RemoveFromRemaining(T item)
	{
		remaining.Remove(item);
	}

	public List<T> GetSource()
	{
		return source;
	}
}
