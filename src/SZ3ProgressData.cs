/*
 * Base class for player progress snapshots. It holds the level, gate level, unlock flags, attempt
 * counters and a gold Currency, and moves them to and from a SaveFile under the key constants.
 * InitializeValues reads from a file, SaveValues writes to one, and CopyFrom takes values from
 * another snapshot; subclasses choose which file backs them.
 */
using UnityEngine;

public abstract class SZ3ProgressData
{
	public const string currentLevelKey		= "currentLevel";
	public const string currentGateLevelKey = "currentGateLevel";
	public const string unlockedRewindKey	= "unlockedRewind";
	public const string unlockedContinueKey = "unlockedContinue";
	public const string usedRefillKey		= "usedRefill";
	public const string goldKey				= "gold";
	
	public const string extraMovesPowerupKey		= "extraMovesPowerup";
	public const string nukePowerupKey				= "nukePowerup";
	public const string doublePowerupKey			= "doublePowerup";
	public const string explosionHelperKey			= "explosionHelper";
	public const string replaceHelperKey			= "replaceHelper";
	public const string doubleHelperKey				= "doubleHelper";
	
	public const string attemptsKey = "attempts";
	public const string foo95AttemptsKey = "foo95Attempts";
	
	public const string levelScoreKey = "levelScore_";
	public const string extraStarsKey = "extraStars";
	
	protected SZ3ProgressData() { }

	public int currentLevel			{get; protected set;}
	public int currentGateLevel		{get; protected set;}
	public bool unlockedRewind		{get; protected set;}
	public bool unlockedContinue	{get; protected set;}
	public bool usedRefill			{get; protected set;}
	public int attempts				{get; protected set;}
	public int foo95Attempts		{get; protected set;}

	public Currency gold			{get; protected set;}

	public virtual void CopyFrom(SZ3ProgressData data)
	{
		currentLevel = data.currentLevel;
		// The gate level is never copied or loaded, since both paths reset it to -1, although
		// SaveValues still writes it.
		currentGateLevel = -1;
		unlockedRewind = data.unlockedRewind;
		unlockedContinue = data.unlockedContinue;
		usedRefill = data.usedRefill;
        attempts = data.attempts;
        foo95Attempts = data.foo95Attempts;
        
		// Calls CopyFrom on this snapshot's own Currency rather than taking the other snapshot's
		// object.
		gold.CopyFrom(data.gold);
	}
	
	protected virtual void InitializeValues(SaveFile file)
	{
		currentLevel = file.GetInt(currentLevelKey);
		currentGateLevel = -1;
		unlockedRewind = file.GetBool(unlockedRewindKey);
		unlockedContinue = file.GetBool(unlockedContinueKey);
		usedRefill = file.GetBool(usedRefillKey);
		// The first load builds the Currency from the file; later loads call Reload on the same
		// instance, so the object is kept.
		if(gold == null)
			gold = new Currency(file, goldKey, 50, "Gold Bars");
		else
			gold.Reload(file);
		
		// Missing attempt keys fall back to 0.
		attempts = file.GetInt(attemptsKey, 0);
		foo95Attempts = file.GetInt(foo95AttemptsKey, 0);
	}
	
	protected virtual void SaveValues(SaveFile file)
	{
		file.SetInt(currentLevelKey, currentLevel);
		file.SetInt(currentGateLevelKey, currentGateLevel);
		file.SetBool(unlockedRewindKey, unlockedRewind);
		file.SetBool(unlockedContinueKey, unlockedContinue);
		file.SetBool(usedRefillKey, usedRefill);

		file.SetInt(attemptsKey, attempts);
		file.SetInt(foo95AttemptsKey, foo95Attempts);
		
		gold.Save(file);
	}
}
