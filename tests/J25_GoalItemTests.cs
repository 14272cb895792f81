/*
 * Checks how LevelGoal places goal items on a level's path points and keeps count of them.
 * SpawnItems takes the settings and a wanted number of items and puts at most one item on each
 * path that has a long enough horizontal run. Each item is parented to the level, and the goal
 * keeps a live count that drops when an item is hurt. Path and Level build the test level from
 * flat type and position pairs.
 */
using UnityEngine;
using Xunit;
using T = PathMovePoint.PathMovePointType;

public class J25_GoalItemTests : GameTest
{
	/// <summary>
	/// Arguments alternate between a point type and its position, so n pairs give n move points;
	/// the integer division drops an odd trailing argument.
	/// </summary>
	static PathPoint Path(params object[] pointsAndTypes)
	{
		PathMovePoint[] points = new PathMovePoint[pointsAndTypes.Length / 2];
		for (int i = 0; i < points.Length; i++)
		{
			points[i] = new PathMovePoint { type = (T)pointsAndTypes[i * 2], position = (Vector3)pointsAndTypes[i * 2 + 1] };
		}
		return new PathPoint { movePoints = points };
	}

	static LevelManager Level()
	{
		LevelManager m = new GameObject("level").AddComponent<LevelManager>();
		// Only the first two paths have a horizontal run: 0 to 10 at y 1, and 20 to 40 at y 1. The
		// third path only climbs straight up, so it can take no item.
		m.pathPoints = new[] {
			Path(T.Static, new Vector3(0f, 1f, 0f), T.Climb, new Vector3(10f, 1f, 0f), T.Static, new Vector3(10f, 5f, 0f), T.Stop, new Vector3(15f, 5f, 0f)),
			Path(T.Fall, new Vector3(0f, 9f, 0f), T.Static, new Vector3(20f, 1f, 0f), T.Stop, new Vector3(40f, 1f, 0f)),
			Path(T.Climb, new Vector3(50f, 1f, 0f), T.Stop, new Vector3(50f, 20f, 0f))
		};
		return m;
	}

	[Fact]
	public void J25_ItemsSpawnOnLongEnoughRunsOnePerPath()
	{
		LevelManager m = Level();
		LevelGoalSettings settings = LevelGoalSettings.LoadSettings("Puppy");
		LevelGoal goal = new LevelGoal(settings, 2);
		goal.SpawnItems(m);

		// Two runs give two items even though two were asked for, one from each of the first two
		// paths.
		Assert.Equal(2, goal.items.Length);
		Vector3 a = goal.items[0].transform.position;
		Vector3 b = goal.items[1].transform.position;
		// 4 units in from each end of the 10 long run, and of the 20 long one; 1 below the path.
		Assert.InRange(a.x, 4f, 6f);
		Assert.Equal(0f, a.y, 3);
		// The 20 long run spans x 20 to 40, so 4 in from each end gives 24 to 36.
		Assert.InRange(b.x, 24f, 36f);
		Assert.All(goal.items, i => Assert.True(settings.CheckItem(i)));
		Assert.Same(m.transform, goal.items[0].transform.parent);
		Assert.Equal(2, goal.count);
		Assert.Same(settings.largeSprite, goal.largeSprite);
	}

	[Fact]
	public void MoreItemsThanPathsLeaveEmptySlotsAndHurtItemsStopCounting()
	{
		LevelGoal goal = new LevelGoal(LevelGoalSettings.LoadSettings("Puppy"), 3);
		goal.SpawnItems(Level());
		// With three wanted and only two usable paths, the extra slot stays null rather than
		// doubling up on a path.
		Assert.Null(goal.items[2]);
		Assert.Equal(2, goal.count);

		LevelGoalItemPuppy puppy = (LevelGoalItemPuppy)goal.items[0];
		puppy.Explode();
		puppy.Flame();
		// Explode and Flame together lower the count by one, not two, and leave the item inactive.
		Assert.Equal(1, goal.count);
		Assert.False(puppy.gameObject.activeSelf);
	}

	[Fact]
	public void APathEndingOnAStaticPointSpawnsOnItsRunsBefore()
	{
		LevelManager m = new GameObject("level").AddComponent<LevelManager>();
		// The last point is Static but follows the Stop, so the run 0 to 20 still holds the item,
		// at 4 to 16.
		m.pathPoints = new[] { Path(T.Static, new Vector3(0f, 1f, 0f), T.Stop, new Vector3(20f, 1f, 0f), T.Static, new Vector3(20f, 1f, 0f)) };
		LevelGoal goal = new LevelGoal(LevelGoalSettings.LoadSettings("Puppy"), 1);
		goal.SpawnItems(m);
		Assert.InRange(goal.items[0].transform.position.x, 4f, 16f);
	}
}
