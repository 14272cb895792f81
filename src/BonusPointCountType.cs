/// <summary>
/// How BonusPoints sizes its count: a flat amount, or an offset to what the goal still needs.
/// </summary>
public enum BonusPointCountType
{
    AMOUNT,
    OFFSET
}
