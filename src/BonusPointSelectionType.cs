/// <summary>
/// Which zombie goals BonusPoints credits.
/// </summary>
public enum BonusPointSelectionType
{
    ALL,
    MOSTNEEDED,
    LEASTNEEDED,
    RANDOM
}
