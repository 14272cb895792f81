/*
 * Holds a spendable amount, loaded from a save file under the name plus "_amount". Spend and Give
 * change it only in memory and raise onAmountChanged. Save writes it back only when it is called.
 */
using UnityEngine;
using System;

public class Currency {

	public int amount{ get; protected set; }
	
	public string displayName{ get; protected set; }
	
	protected string _name;
	protected string _displayName;

	public const string amountKey = "_amount";
	
	public Currency ( SaveFile file, string name, int defaultAmount, string dN ) {
		_name = name;
		
		amount = file.GetInt( _name + amountKey, defaultAmount );

		displayName = dN;
	}
	
	public void Save( SaveFile file ) {
		file.SetInt( _name + amountKey, amount );
	}

	public event Action onAmountChanged;
	
	public bool Spend( int cost ) {
		// A cost above the amount is refused and nothing changes. A cost equal to the amount
		// leaves zero.
		if( cost > amount ) {
			return false;
		}
		
		amount -= cost;

		if( onAmountChanged != null ) {
			onAmountChanged();
		}

		return true;
	}

	public void Give( int count ) {
		amount += count;

		if( onAmountChanged != null ) {
			onAmountChanged();
		}
	}
	
	public void CopyFrom( Currency c ) {
		// Neither saves nor raises onAmountChanged.
		amount = c.amount;
	}

	public void Reload( SaveFile file ) {
		// The current amount is kept when the key is absent from the file.
		amount = file.GetInt( _name + amountKey, amount );
	}
}
