/*
 * A collectable currency item that also carries a description. All counting and purchasing come
 * from the base class.
 */
using UnityEngine;

public class CollectablePowerup : CollectableCurrencyItem {

	public string description{ get; protected set; }

	public CollectablePowerup( string desc, SaveFile f, string n, int defaultAmount, int purchase, Currency c, int r, string dN ) : base( f, n, defaultAmount, purchase, c, r, dN ) {
		description = desc;
	}
}
