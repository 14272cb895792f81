/*
 * Cloud sync tests built on SocialTest. The constructor wires the sync display and its conflict
 * window, records the progress sync events in order, then starts and logs in for a first sync.
 * OtherDevice edits the remote JSON file directly, raising its sync counts as another device's
 * sync would. The tests cover four cases: a conflict resolved by the player's choice, a remote
 * ahead that merges without asking, the gate merge, and a broken remote file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine.UI;
using Xunit;

public class J07_CloudSyncTests : SocialTest
{
	/// <summary>
	/// These hold the sync display parts, the two sides of its conflict window, and the sync events
	/// seen, in order.
	/// </summary>
	UISyncDisplay _display;
	UISZ3ProgressData _remote;
	UISZ3ProgressData _local;
	List<string> _events = new List<string>();

	public J07_CloudSyncTests()
	{
		_display = Social.Ui<UISyncDisplay>("sync");
		_display.syncDisplay = Social.Ui<TweenVisible>("icon");
		_display.backgroundDim = Social.Ui<TweenVisible>("dim");
		_display.conflictWindow = Social.Ui<UIConflictWindow>("conflict");
		_display.conflictWindow.backgroundDim = _display.backgroundDim;
		_display.conflictWindow.remoteData = _remote = Side();
		_display.conflictWindow.localData = _local = Side();

		// The handlers are attached before Social.Start and Login, so the first sync is recorded
		// as begin, then success False.
		SZ3LocalProgressData progress = _TEMP_Progress.progress;
		progress.onSyncBegin += () => _events.Add("begin");
		progress.onSyncSuccess += changed => _events.Add("success " + changed);
		progress.onSyncFailure += () => _events.Add("failure");
		progress.onSyncConflict += remote => _events.Add("conflict");
		Social.Start();
		Social.Login();
	}

	/// <summary>
	/// Each side shows one copy's level and gold, and points back at the shared conflict window.
	/// </summary>
	UISZ3ProgressData Side()
	{
		UISZ3ProgressData side = Social.Ui<UISZ3ProgressData>("side");
		side.conflictWindow = _display.conflictWindow;
		side.levelIndex = Social.Ui<Text>();
		side.gold = Social.Ui<Text>();
		return side;
	}

	string RemotePath { get { return Path.Combine(dataPath, "cognito_progress.json"); } }

	string Remote(string key)
	{
		return (string)JsonNode.Parse(File.ReadAllText(RemotePath))["records"][key]["value"];
	}

	/// <summary>Another device of the player syncs these values, with its best score on level 5.</summary>
	void OtherDevice(int level, int gold, float score = 0f)
	{
		JsonNode remote = JsonNode.Parse(File.ReadAllText(RemotePath));
		// The dataset's syncCount and each edited record's syncCount are set to one more than
		// before.
		long count = (long)remote["syncCount"] + 1;
		remote["syncCount"] = count;
		remote["records"]["currentLevel"] = new JsonObject { ["value"] = level.ToString(), ["syncCount"] = count };
		remote["records"]["gold_amount"] = new JsonObject { ["value"] = gold.ToString(), ["syncCount"] = count };
		// The round-trip format with the invariant culture keeps a dot and the exact float.
		remote["records"]["levelScore_5"] = new JsonObject { ["value"] = score.ToString("R", System.Globalization.CultureInfo.InvariantCulture), ["syncCount"] = count };
		File.WriteAllText(RemotePath, remote.ToJsonString());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void J07_ProgressChangedOnTwoSidesLetsThePlayerChooseAndResolvesTheDataset(bool keepLocal)
	{
		Assert.Equal(new[] { "begin", "success False" }, _events);
		Assert.False(_display.syncDisplay.visible);
		Assert.Equal("50", Remote("gold_amount"));

		// The other device went further but spent gold; this one earned gold.
		OtherDevice(4, 10, .5f);
		_TEMP_Progress.levelsDirectory.organizedLevels[5].score = .9f;
		_TEMP_Progress.progress.gold.Give(25);
		_events.Clear();
		Social.Login();
		Assert.Equal(new[] { "begin", "conflict" }, _events);
		Assert.True(_display.conflictWindow.visible);
		// Worked: the remote's currentLevel 4 shows as 5 and the local 0 as 1; the local gold is
		// 50 plus 25, which is 75.
		Assert.Equal(new[] { "5", "10", "1", "75" }, new[] { _remote.levelIndex.text, _remote.gold.text, _local.levelIndex.text, _local.gold.text });

		(keepLocal ? _local : _remote).Choose();
		Frames(30);
		// Choosing the remote changes the local data, so success reports True; keeping the local
		// data reports False.
		Assert.Equal("success " + !keepLocal, _events.Last());
		Assert.False(_display.conflictWindow.visible);
		Assert.Equal(keepLocal ? 0 : 4, _TEMP_Progress.progress.currentLevel);
		Assert.Equal(keepLocal ? 75 : 10, _TEMP_Progress.progress.gold.amount);
		Assert.Equal(keepLocal ? "0" : "4", Remote("currentLevel"));
		Assert.Equal(keepLocal ? "75" : "10", Remote("gold_amount"));
		// Either choice keeps the best score of both sides.
		Assert.Equal(.9f, _TEMP_Progress.levelsDirectory.organizedLevels[5].score);
		Assert.Equal("0.9", Remote("levelScore_5"));

		// Resolved: the next run syncs without a conflict and keeps the choice.
		Restart();
		_events.Clear();
		// Restart rebuilt the game's statics, so the handlers attached in the constructor are
		// gone, and the success handler is attached again.
		_TEMP_Progress.progress.onSyncSuccess += changed => _events.Add("success " + changed);
		Social.Start();
		Social.Login();
		Assert.Equal(new[] { "success False" }, _events);
		Assert.Equal(keepLocal ? 75 : 10, _TEMP_Progress.progress.gold.amount);
	}

	class Gated : SZ3ConflictProgressData
	{
		/// <summary>
		/// Conflict data with an empty record dictionary and no conflicts, with only its current
		/// gate level set.
		/// </summary>
		public Gated(int gate) : base(new Dictionary<string, string>(), new List<Amazon.CognitoSync.SyncManager.SyncConflict>()) { currentGateLevel = gate; }
	}

	[Fact]
	public void MergeAtTheSameLevelKeepsAGatePendingOnBothSides()
	{
		Gated merged = new Gated(1);
		// At the same level, Merge reports a change and keeps the higher gate, 2.
		Assert.True(merged.Merge(new Gated(2)));
		Assert.Equal(2, merged.currentGateLevel);
	}

	[Fact]
	public void ProgressAheadOnOneSideMergesWithoutAskingAndABrokenRemoteFails()
	{
		int levelChanges = 0;
		_TEMP_Progress.progress.onCurrentLevelChanged += () => levelChanges++;
		// The remote is ahead on level, 4 against 0. The sync takes the remote level and gold
		// without a conflict and fires onCurrentLevelChanged once, while the local score .8 beats
		// the remote .3.
		OtherDevice(4, 90, .3f);
		_TEMP_Progress.levelsDirectory.organizedLevels[5].score = .8f;
		_TEMP_Progress.progress.gold.Give(25);
		_events.Clear();
		Social.Login();
		Assert.Equal(new[] { "begin", "success True" }, _events);
		Assert.Equal(1, levelChanges);
		Assert.Equal(4, _TEMP_Progress.progress.currentLevel);
		Assert.Equal(90, _TEMP_Progress.progress.gold.amount);
		Assert.Equal("90", Remote("gold_amount"));
		Assert.Equal(.8f, _TEMP_Progress.levelsDirectory.organizedLevels[5].score);
		Assert.Equal("0.8", Remote("levelScore_5"));

		// A truncated JSON file makes the sync fail, and the sync icon is hidden again.
		File.WriteAllText(RemotePath, "{");
		_events.Clear();
		Social.Login();
		Assert.Equal(new[] { "begin", "failure" }, _events);
		Assert.False(_display.syncDisplay.visible);
	}
}
