/*
 * Keeps three daily levels chosen from the single levels, plus a change time at the next local
 * midnight, persisted in a save file. The static constructor restores the stored slots, and
 * reselects when a slot is missing or the change time has passed. Reading changeCountdown or
 * calling RefreshDailyLevels also reselects once that time has passed. Selection favors the levels
 * with the fewest stars.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class DailyLevelManager {

	public const string fileName = "KungFuElliot";
	public const string dailyLevelPrefixKey = "dailyLevel_";
	public const string changeTimekey = "changeTime";
	public const int dailyLevelsCount = 3;

	public static LevelInfo[] dailyLevels{ get; private set; }

	public static DateTime changeTime{ get; private set; }
	public static TimeSpan changeCountdown{
		get {
			// Reading the countdown reselects first when the change time has already passed.
			if( changeTime < DateTime.Now ) {
				SelectDailyLevels();
			}

			return changeTime - DateTime.Now;
		}
	}

	private static ObfuscatedFile _saveFile;

	static DailyLevelManager() {
		_saveFile = new ObfuscatedFile( fileName );

		dailyLevels = new LevelInfo[dailyLevelsCount];

		bool allSlotsStored = true;

		for( int i=0; i<dailyLevels.Length; i++ ) {
			// A stored id indexes organizedLevels. -1 marks a missing slot and stops the restore,
			// which leaves the later slots null.
			int levelId = _saveFile.GetInt( dailyLevelPrefixKey + i, -1 );

			if( levelId >= 0 ) {
				dailyLevels[i] = _TEMP_Progress.levelsDirectory.organizedLevels[levelId];
			}
			else {
				allSlotsStored = false;

				break;
			}
		}

		// MinValue is used when nothing is stored, and it forces a selection below.
		changeTime = _saveFile.GetDateTime( changeTimekey, DateTime.MinValue );

		if( !allSlotsStored || changeTime < DateTime.Now ) {
			SelectDailyLevels();
		}
	}

	public static bool RefreshDailyLevels( bool force = false ) {
		// force reselects even before the change time.
		if( !force && DateTime.Now < changeTime ) {
			return false;
		}

		SelectDailyLevels();

		return true;
	}

	private static void SelectDailyLevels() {
		// Slots are cleared first so that IndexOf below does not treat the previous picks as
		// already used.
		for( int i=0; i<dailyLevels.Length; i++ ) {
			dailyLevels[i] = null;
		}

		LevelInfo[] singleLevels = _TEMP_Progress.levelsDirectory.singleLevels;

		// With no single levels, all slots stay null and nothing is saved, not even the change
		// time.
		if( singleLevels.Length == 0 ) {
			return;
		}

		List<LevelInfo> levels = new List<LevelInfo>( singleLevels.Length );

		int levelIndex = 0;
		int lastStars = 0;

		// Fills the slots from the lowest star count up: all unused levels with 0 stars first,
		// then 1, and so on, choosing randomly within each tier, until the slots or the levels run out.
		while( levelIndex < dailyLevels.Length && levelIndex < singleLevels.Length ) {
			for( int i=0; i<singleLevels.Length; i++ ) {
				if( System.Array.IndexOf<LevelInfo>(dailyLevels,singleLevels[i]) >= 0 ) {
					continue;
				}

				if( singleLevels[i].stars != lastStars ) {
					continue;
				}
			
				levels.Add( singleLevels[i] );
			}

			// Example: with two 0-star levels and three slots, both 0-star levels fill slots 0 and
			// 1, and the 1-star pass then picks the third slot at random.
			while( levelIndex < dailyLevels.Length && levels.Count > 0 ) {
				int j = UnityEngine.Random.Range( 0, levels.Count );

				dailyLevels[levelIndex] = levels[j];

				levels.RemoveAt( j );

				levelIndex++;
			}

			lastStars++;
		}

		for( int i=0; i<dailyLevels.Length; i++ ) {
			// Slots left null, when there were fewer single levels than slots, are kept as missing.
			_saveFile.SetInt( dailyLevelPrefixKey + i, dailyLevels[i] != null ? dailyLevels[i].levelId : -1 );
		}

		DateTime now = DateTime.Now;
		// Start of tomorrow in local time. At 15:30 on any day, the change falls at 00:00 of the
		// next day.
		changeTime = new DateTime( now.Year, now.Month, now.Day ).AddDays( 1 );

		_saveFile.SetDateTime( changeTimekey, changeTime );
		_saveFile.Save();
	}
}
