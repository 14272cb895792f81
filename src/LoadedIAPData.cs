/// <summary>
/// Product details a store backend retrieved for one item, handed to IAPItem.OnDataLoaded; empty
/// fields keep the item's defaults.
/// </summary>
public class LoadedIAPData : RetrievedInfo
{
	public string id;
	public string productIdentifier;
	public string buyText;
}
