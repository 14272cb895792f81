/*
 * Level score tests. The first converts a file keyed by levelId into index keys, merges remote
 * scores keeping the better one, and reloads after Restart. The second reads remote scores by
 * levelId until they are converted. The third checks the directory's indices, its star count from
 * best scores, and that the count survives a save and Restart.
 */
using System.Collections.Generic;
using Xunit;

public class J05_LevelScoresTests : GameTest
{
	[Fact]
	public void J05_ScoresConvertToIndexKeysKeepBestMergeAndReload()
	{
		LevelsDirectory dir = _TEMP_Progress.levelsDirectory;
		// A file from before the index scheme, keyed by levelId.
		var old = new ObfuscatedFile("scores");
		// Old keys are scoreKey followed by levelId; the constructor finds them and moves them to
		// index keys.
		old.SetFloat(LevelScores.scoreKey + dir.levels[1].levelId, .5f);
		old.SetFloat(LevelScores.scoreKey + dir.singleLevels[1].levelId, .7f);

		var scores = new LevelScores("scores", dir.version, dir.levels, dir.singleLevels);
		Assert.True(scores.usesLevelIndices);
		Assert.Equal(.5f, scores[dir.levels[1]]);
		Assert.Equal(.7f, scores[dir.singleLevels[1]]);
		// A level never scored reads 0.
		Assert.Equal(0f, scores[dir.levels[2]]);

		scores[dir.levels[1]] = .4f;
		scores[dir.levels[0]] = .9f;
		var remote = new SZ3PlayerScores();
		// The marker key flags the remote as index-keyed. Merge keeps the higher of each score:
		// level 0 stays .9 over .1, and level 1 rises from .4 to .8.
		remote.levelScores = new Dictionary<int, float> { { SZ3PlayerScores.useLevelIndexKey, 0f }, { 1, .8f }, { 0, .1f } };
		scores.Merge(remote);

		Restart();
		dir = _TEMP_Progress.levelsDirectory;
		scores = new LevelScores("scores", dir.version, dir.levels, dir.singleLevels);
		Assert.Equal(.9f, scores[dir.levels[0]]);
		Assert.Equal(.8f, scores[dir.levels[1]]);
		Assert.Equal(.7f, scores[dir.singleLevels[1]]);
	}

	[Fact]
	public void OldSchemeScoresReadByLevelIdUntilConverted()
	{
		LevelsDirectory dir = _TEMP_Progress.levelsDirectory;
		var remote = new SZ3PlayerScores();
		remote.levelScores = new Dictionary<int, float> { { dir.levels[2].levelId, .3f }, { dir.singleLevels[0].levelId, .6f } };
		Assert.False(remote.usesLevelIndices);
		Assert.Equal(.3f, remote[dir.levels[2]]);

		remote.Convert(dir.levels, dir.singleLevels);
		// Main levels are keyed by their index; single levels by singleLevelPrefix plus levelId.
		Assert.True(remote.levelScores.ContainsKey(2));
		Assert.True(remote.levelScores.ContainsKey(SZ3PlayerScores.singleLevelPrefix + dir.singleLevels[0].levelId));
		Assert.Equal(.3f, remote[dir.levels[2]]);
		Assert.Equal(.6f, remote[dir.singleLevels[0]]);
	}

	[Fact]
	public void DirectoryStarsFollowBestScoresAndSurviveRestart()
	{
		LevelsDirectory dir = _TEMP_Progress.levelsDirectory;
		Assert.Same(dir.singleLevels[2], dir.organizedLevels[dir.singleLevels[2].levelId]);
		Assert.Same(dir.levels[3], dir.organizedLevels[dir.levels[3].levelId]);
		Assert.Equal(3, dir.levels[3].index);
		// Only main levels have an index; single levels and gate levels hold -1.
		Assert.Equal(-1, dir.singleLevels[2].index);
		Assert.Equal(-1, dir.gates[0].level0.index);

		dir.levels[0].score = .2f;
		dir.levels[1].score = .5f;
		dir.levels[2].score = .7f;
		dir.singleLevels[0].score = 1f;
		Assert.Equal(new[] { 0, 1, 2 }, new[] { dir.levels[0].stars, dir.levels[1].stars, dir.levels[2].stars });
		// Worked: 0 + 1 + 2 stars for the main levels, plus 3 for the single level at score 1,
		// make 6.
		Assert.Equal(6, dir.stars);
		_TEMP_Progress.progress.Save();

		Restart();
		Assert.Equal(6, _TEMP_Progress.levelsDirectory.stars);
	}
}
