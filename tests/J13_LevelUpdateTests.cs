/*
 * Checks how LevelUpdater reads its cache and merges downloads. WriteCache builds the cache file
 * in the layout the updater reads: cachedVersion, a level count, then each level's WriteData.
 * Download subclasses LevelUpdater only to reach OnLoadLevelData, feeding it bytes as a finished
 * download would. Restart followed by Initialize then shows what was cached.
 */
using System.IO;
using Xunit;

public class J13_LevelUpdateTests : GameTest
{
	/// <summary>Hands a file to the updater as a finished download would.</summary>
	class Download : LevelUpdater
	{
		public static void Receive(byte[] data) { OnLoadLevelData(data); }
	}

	void WriteCache(params LevelUpdateData[] levels)
	{
		using (var writer = new BinaryWriter(File.Create(Path.Combine(dataPath, LevelUpdater.cachedDataPath))))
		{
			writer.Write(LevelUpdater.cachedVersion);
			writer.Write(levels.Length);
			foreach (LevelUpdateData l in levels)
				l.WriteData(writer);
		}
	}

	[Fact]
	public void J13_CachedDataReadThenDownloadUpdatesNewerVersionsAndIsCached()
	{
		// Level 1 is cached at version 1 with modifier 1, and level 2 at version 5 with modifier
		// 2.
		WriteCache(new LevelUpdateData(1, 1, 1f), new LevelUpdateData(2, 5, 2f));
		LevelUpdater.Initialize();
		Assert.Equal(2f, LevelUpdater.GetLevelData(2).difficultyModifier);
		Assert.Null(LevelUpdater.GetLevelData(101));

		byte[] downloaded = null;
		// LevelTestUpdate.LoadFile hands over its bytes within 40 frames.
		LevelTestUpdate.LoadFile(b => downloaded = b, null);
		Frames(40);
		Assert.NotNull(downloaded);
		Download.Receive(downloaded);

		// The checks run after Restart, so they read what Receive cached, not memory.
		Restart();
		LevelUpdater.Initialize();
		// The file holds level 1 at version 2, level 2 at version 2 (older than the cached 5) and a new level 101.
		Assert.Equal(2, LevelUpdater.GetLevelData(1).version);
		Assert.Equal(1.1f, LevelUpdater.GetLevelData(1).difficultyModifier);
		Assert.Equal(5, LevelUpdater.GetLevelData(2).version);
		Assert.Equal(2f, LevelUpdater.GetLevelData(2).difficultyModifier);
		Assert.Equal(1.25f, LevelUpdater.GetLevelData(101).difficultyModifier);
	}

	[Fact]
	public void AnUpdateWithACallbackWaitsForTheDownload()
	{
		bool reported = false;
		LevelUpdater.Initialize();
		// Both callbacks set the flag, and neither has run by the time the call returns.
		LevelUpdater.UpdateLevelData(() => reported = true, () => reported = true);
		Assert.False(reported);
	}

	[Fact]
	public void DownloadOfAnotherFileVersionIsIgnored()
	{
		LevelUpdater.Initialize();
		// These bytes must be rejected: nothing loads for level 1 and no cache file is written.
		Download.Receive(new byte[] { 9, 0, 0, 0, 1, 0, 0, 0, 1, 0, 2, 0, 0, 0, 0, 0 });
		Assert.Null(LevelUpdater.GetLevelData(1));
		Assert.False(File.Exists(Path.Combine(dataPath, LevelUpdater.cachedDataPath)));
	}
}
