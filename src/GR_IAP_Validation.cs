/// <summary>
/// Result of a receipt check; call errors count as UNKNOWN.
/// </summary>
public enum GR_IAP_Validation
{
	SUCCESS,
	FAILED,
	UNKNOWN
}
