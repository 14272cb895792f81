/// <summary>
/// Languages with a string table; saved as numbers, so the order stays.
/// </summary>
public enum LanguageCode
{
	EN,
	DE
}
