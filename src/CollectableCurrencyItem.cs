/*
 * A purchasable item with a persistent count, stored in the save file under its name plus
 * "_amount". Purchase spends the refill currency through the base class and then adds
 * purchaseAmount, and Use takes one away. Each change is written to the file at once.
 */
using UnityEngine;

public class CollectableCurrencyItem : CurrencyItem {

	public int amount{ get; protected set; }

	public const string amountKey = "_amount";
	
	protected SaveFile _file;
	protected string _name;

	public int purchaseAmount{ get; protected set; }

	public CollectableCurrencyItem( SaveFile f, string n, int defaultAmount, int purchase, Currency c, int r, string dN ) : base( c, r, dN ) {
		_file = f;
		_name = n;
		
		amount = _file.GetInt( _name + amountKey, defaultAmount );

		purchaseAmount = purchase;
	}

	public override bool Purchase() {
		if( !base.Purchase() ) {
			return false;
		}

		amount += purchaseAmount;

		_file.SetInt( _name + amountKey, amount );

		return true;
	}
	
	public bool Use() {
		// Use fails and changes nothing when the count is zero or below.
		if( amount <= 0 ) {
			return false;
		}
		
		amount--;
		
		_file.SetInt( _name + amountKey, amount );
		
		return true;
	}

	public void CopyFrom( CollectableCurrencyItem c ) {
		// Copies the count and writes it under this item's own key, not under the source's key.
		amount = c.amount;
		
		_file.SetInt( _name + amountKey, amount );
	}
}
