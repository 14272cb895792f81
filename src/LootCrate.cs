/// <summary>
/// A crate dropped after a lost level, holding gold.
/// </summary>
public class LootCrate
{
	public int gold {get; protected set;}

	public LootCrate (int g)
	{
		gold = g;
	}
}
