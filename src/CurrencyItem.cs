/*
 * Base for items bought with a Currency at a fixed refill cost. Subclasses override Purchase, call
 * this version first, and apply their effect only when the spend succeeded.
 */
using UnityEngine;

public class CurrencyItem {

	public Currency refillCurrency{ get; protected set; }
	public int refillCost{ get; protected set; }

	public string displayName{ get; protected set; }

	public bool canPurchase {
		// This is the same test Spend applies, so true here means Purchase will succeed.
		get{ return refillCost <= refillCurrency.amount; }
	}

	public CurrencyItem( Currency c, int refill, string dN ) {
		refillCurrency = c;
		refillCost = refill;

		displayName = dN;
	}

	public virtual bool Purchase() {
		if( !refillCurrency.Spend( refillCost ) ) {
			return false;
		}
		
		return true;
	}
}
