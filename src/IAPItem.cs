/// <summary>
/// Represents a paid store product. It starts from the default title, price, description and
/// currency in its settings, with buyText as currency code plus price (USD and 0.99 give USD0.99).
/// It stays unavailable until OnDataLoaded merges store data, where each empty field keeps its
/// current value. Purchase hands off to GRInAppPurchase. Consumables stay available after purchase;
/// other products stay available only until they are bought.
/// </summary>
public class IAPItem : StoreItem
{
	public string productIdentifier {get; protected set;}
	public string price {get; protected set;}
	public string currencyCode {get; protected set;}
	public bool consumable {get; protected set;}

	protected bool _loaded;

	public IAPItem (ObfuscatedFile f, IAPItemSettings settings) : base(f, settings.id)
	{
		title = settings.defaultSettings.title;
		price = settings.defaultSettings.price;
		description = settings.defaultSettings.description;
		currencyCode = settings.defaultSettings.currencyCode;

		amount = settings.amount;
		icon = settings.icon;

		consumable = settings.consumable;

		buyText = currencyCode + price;

		_loaded = false;
	}

	public override bool available
	{
		get
		{
			return _loaded && (consumable || !purchased);
		}
	}

	public void OnDataLoaded (LoadedIAPData data)
	{
		if (!string.IsNullOrEmpty(data.productIdentifier))
		{
			productIdentifier = data.productIdentifier;
		}
		if (!string.IsNullOrEmpty(data.title))
		{
			title = data.title;
		}
		if (!string.IsNullOrEmpty(data.price))
		{
			price = data.price;
		}
		if (!string.IsNullOrEmpty(data.description))
		{
			description = data.description;
		}
		if (!string.IsNullOrEmpty(data.currencyCode))
		{
			currencyCode = data.currencyCode;
		}
		if (!string.IsNullOrEmpty(data.buyText))
		{
			buyText = data.buyText;
		}

		_loaded = true;
	}

	public override void Purchase ()
	{
		GRInAppPurchase.PurchaseIAPItem(this);
	}
}
