/// <summary>
/// What a freebie asks of the player: watch a video, or visit the Facebook or Twitter page.
/// </summary>
public enum FreebieType
{
	VIDEO,
	FACEBOOK,
	TWITTER
}
