/*
 * Checks zombie spawning. Settings loads the default level, collections and weights and marks
 * spawn kinds on row 0, and RoundTrip serializes and reloads them. The tests then call BeginLoad,
 * CreateCollectionSpawner with the zombie goals, and SpawnSectionZombies, which fills both the
 * spawned list and a grid of zombies. Rewind, Continue and SetSegment change which segment comes
 * next and how many zombies it gets. The last tests cover a single ZombieSpawner and a Chute.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class J24_ZombieSpawningTests : GameTest
{
	// Default level: 5 segments of 11 columns, 20 rows, scale 2. Each segment gets two spawns of
	// each kind on row 0, columns 0..5 of the segment.
	static ZombieSpawnSettings Settings(bool repeat)
	{
		ZombieSpawnSettings s = new ZombieSpawnSettings(LevelBaseSettings.LoadSettings("Default"));
		s.collection = ZombieCollection.LoadCollection("Default");
		s.weights = SpawnWeights.LoadWeights("Default");
		s.continueWeights = SpawnWeights.LoadWeights("Continue");
		s.continueCount = 10;
		s.spawnsRepeat = repeat;
		for (int i = 0; i < s.spawns.width; i++)
		{
			// In each 11-column segment, columns 0..5 get kind i % 11 / 2 + 1, that is 1, 1, 2, 2,
			// 3, 3.
			if (i % 11 < 6)
			{
				s.spawns.points[i] = (byte)(i % 11 / 2 + 1);
			}
		}
		return s;
	}

	static ZombieSpawnSettings RoundTrip(ZombieSpawnSettings s)
	{
		MemoryStream m = new MemoryStream();
		s.Serialize(new BinaryWriter(m));
		m.Position = 0;
		return new ZombieSpawnSettings(new BinaryReader(m));
	}

	static ZombieGoal Goal(string name, int target)
	{
		return new ZombieGoal(Resources.Load("ZombieGoals/" + name) as ZombieGoalSettings, target);
	}

	[Fact]
	public void J24_SettingsRoundTripAndSectionsSpawnIntoFreeCellsAndRewind()
	{
		ZombieSpawnSettings s = RoundTrip(Settings(false));
		Assert.Equal("Default", s.collection.name);
		Assert.Equal("Continue", s.continueWeights.name);
		Assert.Equal(10, s.continueCount);
		// Five segments with six marked cells each give 30.
		Assert.Equal(30, s.totalSpawnPoints);
		Assert.Equal(6, s.spawns.SegmentSpawnCount(4));

		s.BeginLoad(null);
		s.CreateCollectionSpawner(new[] { Goal("Zombie", 3) });
		Zombie[,] zombies = new Zombie[s.spawns.width, s.spawns.height];
		GRList<Zombie> spawned = new GRList<Zombie>(10);

		s.StartTurn();
		// The first call fills segment 0, placing a zombie in each of its six marked cells.
		s.SpawnSectionZombies(0, 5, 0f, 2, 2, 2, spawned, zombies);

		Assert.Equal(6, spawned.Count);
		for (int i = 0; i < spawned.Count; i++)
		{
			GridPoint p = spawned[i].point;
			Assert.True(p.x < 6 && p.y == 0);
			Assert.Same(spawned[i], zombies[p.x, p.y]);
			// Each zombie stands at its cell's centre lowered by one unit, on a grid 5 * 11 = 55
			// columns wide.
			Assert.Equal(GridUtils.PositionAtPoint(55, 20, p, 2) - Vector3.up, spawned[i].transform.position);
		}

		// The rewound turn spawns segment 0 again, not segment 1.
		s.Rewind();
		// A fresh array frees the cells, so the spawn can happen again.
		zombies = new Zombie[s.spawns.width, s.spawns.height];
		s.SpawnSectionZombies(0, 5, 0f, 2, 2, 2, spawned, zombies);
		Assert.True(spawned[spawned.Count - 1].point.x < 6);
	}

	[Fact]
	public void ContinueRaisesTheTargetAndSwapsWeights()
	{
		ZombieSpawnSettings s = Settings(false);
		s.BeginLoad(0, null);
		s.CreateCollectionSpawner(new[] { Goal("Zombie_Big", 10) });
		Zombie[,] zombies = new Zombie[s.spawns.width, s.spawns.height];
		GRList<Zombie> spawned = new GRList<Zombie>(10);

		s.SpawnSectionZombies(5, 5, 0f, 2, 2, 2, spawned, zombies);
		// Before Continue, nothing spawns for this goal.
		Assert.Empty(spawned);

		// Target 0 + 10, plus all 5 reclaimed under the continue weights (not 2 under the first
		// ones), over 4 segments left: 15 / 4 rounds to 4.
		s.Continue();
		s.SpawnSectionZombies(5, 5, 0f, 2, 2, 2, spawned, zombies);
		Assert.Equal(4, spawned.Count);
		for (int i = 0; i < spawned.Count; i++)
		{
			// The spawns come from segment 1, whose marked columns are 11..16.
			Assert.InRange(spawned[i].point.x, 11, 16);
			// Kind 2 spawns under full needed bias give only the zombie the goal needs.
			if (spawned[i].point.x > 14)
			{
				Assert.StartsWith("Zombie_Big", spawned[i].name);
			}
		}
	}

	[Fact]
	public void RepeatingSpawnsRefillFreeCellsWithMarkers()
	{
		ZombieSpawnSettings s = RoundTrip(Settings(true));
		SpawnMarker marker = new GameObject("marker").AddComponent<SpawnMarker>();
		s.BeginLoad(marker);
		s.CreateCollectionSpawner(new ZombieGoal[0]);
		Zombie[,] zombies = new Zombie[s.spawns.width, s.spawns.height];
		GRList<Zombie> spawned = new GRList<Zombie>(10);

		// A marker is placed on each marked spawn cell; column 6 is unmarked, so it gets none.
		s.SpawnSectionZombies(0, 3, 0f, 0, 0, 0, spawned, zombies);
		Assert.Equal(6, spawned.Count);
		Assert.NotNull(s.spawns.markers[0]);
		Assert.Null(s.spawns.markers[6]);

		// A killed zombie frees its cell once removed, and only that cell is refilled.
		GridPoint freed = spawned[2].point;
		spawned[2].Kill(Vector3.zero, Vector3.up);
		// Gives the killed zombie time to be removed and free its cell.
		Frames(70);
		// Turns back to segment 0 so that it is spawned again.
		s.SetSegment(0);
		s.SpawnSectionZombies(0, 3, 0f, 0, 0, 0, spawned, zombies);
		Assert.Equal(7, spawned.Count);
		Assert.Equal(freed, spawned[6].point);
	}

	[Fact]
	public void SpawnerCapsAndNeedsAClearSpot()
	{
		ZombieSpawner spawner = new GameObject("spawner").AddComponent<ZombieSpawner>();
		spawner.zombiePrefab = ZombieCollection.LoadCollection("Default").zombies[0];
		spawner.transform.position = new Vector3(3f, 0f, 0f);
		spawner.Initialize(new Grid(10, 10), new Zombie[10, 10]);
		Assert.Equal(new GridPoint(8, 5), spawner.point);

		Assert.True(spawner.CheckSpawn());
		Zombie z = spawner.SpawnZombie(null);
		// The zombie just spawned blocks the spot until it is killed.
		Assert.False(spawner.CheckSpawn());
		z.Kill(Vector3.zero, Vector3.zero);
		Assert.True(spawner.CheckSpawn());

		spawner.maxSpawns = 2;
		spawner.SpawnZombie(null).Kill(Vector3.zero, Vector3.zero);
		// With a cap of 2, the second spawn exhausts the spawner, even though that zombie was
		// killed.
		Assert.False(spawner.CheckSpawn());
	}

	[Fact]
	public void ChuteBuildsTwoUnitPieces()
	{
		GameObject piece = new GameObject("piece");
		Chute c = new GameObject("chute").AddComponent<Chute>();
		c.chutePiece = piece.transform;
		c.chuteTopPiece = piece.transform;
		c.height = 5;
		c.odds = 1;
		c.Create();

		// A height of 5 is built from two 2-unit pieces, with the second placed at y -4, z -7, and
		// the target at y -5.
		Assert.Equal(2, c.transform.childCount);
		Assert.Equal(new Vector3(0f, -4f, -7f), c.transform.GetChild(1).localPosition);
		Assert.Equal(new Vector3(0f, -5f, 0f), c.target);
		Assert.NotNull(c.GetComponent<BoxCollider>());
	}
}
