/*
 * Tracks a regenerating, capped energy count. The count and the next recharge time (UTC) are
 * stored in a save file when Save is called. Update adds one energy for each whole rechargeRate
 * seconds past nextRecharge, until full. Use takes one energy and restarts the timer when starting
 * from full. Purchase spends the refill currency and refills to max.
 */
using UnityEngine;
using System;
public class EnergySystem : CurrencyItem {
	public int energy{ get; protected set; }
	public int maxEnergy{ get; protected set; }
	public int rechargeRate{ get; protected set; }
	public DateTime nextRecharge{ get; protected set; }

	public TimeSpan rechargeTimer {
		get{ return nextRecharge - DateTime.UtcNow; }
	}

	public bool energyFull {
		get{ return energy >= maxEnergy; }
	}

	public bool energyEmpty {
		get{ return energy <= 0; }
	}

	public const string energyKey = "_energy";
	public const string rechargeKey = "_recharge";
	
	protected ObfuscatedFile _file;
	protected string _name;

	public EnergySystem( ObfuscatedFile file, string n, int max, int recharge, Currency c, int r, string dN, bool startEmpty = false ) : base( c, r, dN ) {
		_file = file;
		_name = n;

		maxEnergy = max;
		rechargeRate = recharge;

		energy = _file.GetInt( _name + energyKey, startEmpty ? 0 : maxEnergy );
		// An empty start means the first point arrives one interval from now. Otherwise a recharge
		// is due at once.
		nextRecharge = _file.GetDateTime( _name + rechargeKey, startEmpty ? DateTime.UtcNow.AddSeconds(rechargeRate) : DateTime.UtcNow );
	}
	
	public override bool Purchase() {
		if( !base.Purchase() ) {
			return false;
		}
		
		energy = maxEnergy;
		
		return true;
	}

	public void Save() {
		_file.SetInt( _name + energyKey, energy );

		_file.SetDateTime( _name + rechargeKey, nextRecharge );
	}

	public void Update() {
		if( energy >= maxEnergy ) {
			return;
		}
		
		// Catch-up example: with rechargeRate 60 and nextRecharge 150 s in the past, three points
		// are added and nextRecharge ends 30 s ahead.
		while( DateTime.UtcNow > nextRecharge ) {
			energy++;
			nextRecharge = nextRecharge.AddSeconds( rechargeRate );
			
			if( energy >= maxEnergy ) {
				break;
			}
		}
	}

	public bool Use() {
		if( energy <= 0 ) {
			return false;
		}
		
		// The timer restarts only from full, because Update does not advance it while energy is
		// full.
		if( energy == maxEnergy ) {
			nextRecharge = DateTime.UtcNow.AddSeconds( rechargeRate );
		}
		
		energy--;
		
		return true;
	}
	
	public bool Give() {
		// Give refuses to go beyond max, unlike Purchase and Cheat, which set energy to max
		// directly.
		if( energy >= maxEnergy ) {
			return false;
		}
		
		energy++;
		
		return true;
	}

	public void Cheat() {
		energy = maxEnergy;
	}
}
