/// <summary>
/// Kind of a Facebook app request. The number is sent as the request's data and read back, so the
/// values never change; a request with no kind reads as 0.
/// </summary>
public enum SZ3RequestType
{
	FRIEND_REQUEST = 1,
	LIFE_REQUEST = 2
}
