/*
 * Defines the base store item, whose purchased flag is read from and written to the shared file
 * under the item id plus "_purchased". PurchaseComplete sets that flag and raises onPurchased.
 */
using UnityEngine;

public class StoreItem
{
	public event System.Action onPurchased;

	public string id {get; protected set;}
	public string title {get; protected set;}
	public string description {get; protected set;}
	public int amount {get; protected set;}
	public string buyText {get; protected set;}
	public Sprite icon {get; protected set;}
	public bool purchased {get; protected set;}

	protected ObfuscatedFile _file;

	public StoreItem (ObfuscatedFile f, string i)
	{
		id = i;
		_file = f;

		// For id "coins" the key is "coins_purchased"; a missing key reads as not purchased.
		purchased = _file.GetBool(id + "_purchased", false);
	}

	public virtual bool available
	{
		get
		{
			return true;
		}
	}

	public virtual void Purchase () {}

	public virtual void PurchaseComplete ()
	{
		purchased = true;
		_file.SetBool(id + "_purchased", purchased);

		if (onPurchased != null)
		{
			onPurchased();
		}
	}
}
