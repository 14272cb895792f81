using UnityEngine;

/// <summary>
/// Offer whose price grows by a fixed step with each use, such as continuing a failed level.
/// </summary>
public class IncrementalCurrencyItem : CurrencyItem {

	protected int _costIncrement;

	public IncrementalCurrencyItem( Currency c, int baseCost, int increment, string dN ) : base( c, baseCost, dN ) {
		_costIncrement = increment;
	}

	public int GetTotalRefillCost( int usedContinues ) {
		return refillCost + _costIncrement * usedContinues;
	}

	public bool Purchase( int usedContinues ) {
		return refillCurrency.Spend( GetTotalRefillCost( usedContinues ) );
	}
}
