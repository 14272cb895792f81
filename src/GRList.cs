using System.Collections.Generic;

/// <summary>
/// Growable list; Clear keeps its capacity so one list can be reused.
/// </summary>
public class GRList<T> : List<T>
{
	public GRList(int capacity) : base(capacity)
	{
	}
}
