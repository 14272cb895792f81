/*
 * Zombie spawn settings on top of SpawnSettings. They are read from and written to a binary
 * stream, and at run time they choose which grid spawn points get zombies each section. The
 * expected order is BeginLoad, then CreateCollectionSpawner, then SpawnSectionZombies once per
 * section. StartTurn saves progress and Rewind restores it, while Continue raises the target and
 * switches weights. The ratio helpers scale totals by the share of goals whose zombie is in the
 * collection.
 */
using UnityEngine;
using System.IO;
using System.Linq;

[System.Serializable]
public class ZombieSpawnSettings : SpawnSettings
{
	/// <summary>
	/// Lerp factor for totalZombieSpawns, which lands halfway between the spawn point count and the
	/// possible spawn count.
	/// </summary>
	public const float totalZombieModifier = 0.5f;

	public ZombieCollection collection;

	public SpawnWeights weights;

	public SpawnWeights continueWeights;

	public int spawnCount;

	public int continueCount;

	public bool spawnsRepeat;

	protected ZombieCollectionSpawner _collectionSpawner;

	/// <summary>
	/// Segment used by the next SpawnSectionZombies call; it advances by one each call, up to a
	/// cap.
	/// </summary>
	protected int _spawnSegment;

	protected int _spawnedItems;

	/// <summary>
	/// Target total of spawns; a negative value means every free selected spawn is filled.
	/// </summary>
	protected int _currentSpawnCount;

	/// <summary>
	/// Values saved by StartTurn and restored by Rewind.
	/// </summary>
	protected int _lastTurnSpawnSegment;

	protected int _lastTurnSpawnedItems;

	protected int _lastTurnSpawnCount;

	protected SpawnWeights _currentWeights;

	public int totalSpawnPoints {
		get { return spawns.spawnCount; }
	}

	/// <summary>
	/// With repeating spawns, segments are counted more than once. Segment 0 counts once and
	/// segment 1 twice, the last three count four, three and two times, and segments 0 to
	/// segmentCount-4 each add three more. With 5 segments of 2 spawns each, 2+4+8+6+4 gives 24,
	/// and the loop over segments 0 and 1 adds 12, for 36.
	/// </summary>
	public int totalPossibleZombieSpawns {
		get {
			if (!spawnsRepeat) {
				return spawns.spawnCount;
			}

			int s = 0;

			s += spawns.SegmentSpawnCount(0);
			s += spawns.SegmentSpawnCount(1) * 2;
			s += spawns.SegmentSpawnCount(spawns.segmentCount - 3) * 4;
			s += spawns.SegmentSpawnCount(spawns.segmentCount - 2) * 3;
			s += spawns.SegmentSpawnCount(spawns.segmentCount - 1) * 2;

			for (int i=0; i < spawns.segmentCount - 3; ++i) {
				s += spawns.SegmentSpawnCount(i) * 3;
			}

			return s;
		}
	}

	/// <summary>
	/// The total zombies spawned throughout the game
	/// </summary>
	public int totalZombieSpawns {
		// With 20 spawn points and 36 possible spawns, this gives 28.
		get { return (int)Mathf.Lerp(totalSpawnPoints, totalPossibleZombieSpawns, totalZombieModifier); }
	}

	public ZombieSpawnSettings(LevelBaseSettings s) : base(s)
	{
	}

	/// <summary>
	/// Must read in the same order that Serialize writes.
	/// </summary>
	public ZombieSpawnSettings(BinaryReader reader) : base (reader)
	{
		collection = ZombieCollection.LoadCollection (reader.ReadString());
		weights = SpawnWeights.LoadWeights (reader.ReadString());

		continueWeights = SpawnWeights.LoadWeights (reader.ReadString());

		spawnCount = reader.ReadInt32();
		continueCount = reader.ReadInt32();
		
		spawnsRepeat = reader.ReadBoolean ();

	}

	public void BeginLoad(SpawnMarker marker)
	{
		BeginLoad(-1, marker);
	}

	/// <summary>
	/// A negative totalSpawns means each section fills every selected spawn instead of aiming for a
	/// total.
	/// </summary>
	public void BeginLoad(int totalSpawns, SpawnMarker marker)
	{
		base.BeginLoad();

		// Markers are made only for repeating spawns and when a marker is given.
		if (marker && spawnsRepeat) {
			spawns.CreateMarkers(marker);
		}

		_currentSpawnCount = totalSpawns;
		_currentWeights = weights;
	}

	public void CreateCollectionSpawner(ZombieGoal[] goals)
	{
		_collectionSpawner = collection.GetSpawner(goals);
	}

	public void SpawnSectionZombies(int reclaimed, int shotsLeft, float goals, int k0, int k1, int k2, GRList<Zombie> spawnedZombies, Zombie[,] zombies)
	{
		// With non-repeating spawns, the section count spreads what is left of the target evenly
		// over the remaining segments. With repeating spawns, it fills every empty selected cell.
		_collectionSpawner.PrepareSpawns();

		int segs;
		int spawnLeft;
		int availableSpawns;
		int sectionSpawnCount;

		if (!spawnsRepeat)
		{
			SelectSpawns(_spawnSegment, k0, k1, k2);

			segs = spawns.segmentCount;
			spawnLeft = segs - _spawnSegment;
			availableSpawns = _selectedSpawns.Count;

			if (_currentSpawnCount < 0) {
				sectionSpawnCount = availableSpawns;
			}else{
				// With a target of 10, 2 reclaimed and a reclaimed weight of 0.5, the target
				// becomes 11. With 3 already spawned and 4 segments left, round(8/4) gives 2.
				int targetSpawns = _currentSpawnCount + (Mathf.RoundToInt (reclaimed * _currentWeights.reclaimed));
				sectionSpawnCount = Mathf.RoundToInt((float)(targetSpawns - _spawnedItems)/(float)spawnLeft);
			}
		}else{
			SelectAllSpawns(_spawnSegment, k0, k1, k2);

			// Repeating mode caps the segment at segmentCount-2 and uses shotsLeft for distance.
			// It counts only selected spawns whose grid cell is empty.
			segs = spawns.segmentCount - 2;
			spawnLeft = shotsLeft;
			availableSpawns = 0;
			for (int i=0; i < _selectedSpawns.Count; ++i) {
				GridPoint point = GridUtils.IndexToPoint(spawns.width, spawns.height, _selectedSpawns[i].index);
				
				if (zombies[point.x, point.y] == null) {
					availableSpawns += 1;
				}
			}
			sectionSpawnCount = availableSpawns;
		}

		// Clamped so the segment stays on the last usable one.
		_spawnSegment = Mathf.Min(_spawnSegment + 1, segs - 1);

		GridPoint size = new GridPoint(spawns.width, spawns.height);

		// With 5 segments and spawnLeft 3, this is 1 - 2/4 = 0.5. It is 1 when one segment is
		// left.
		float goalDistance = 1.0f - (((float)spawnLeft - 1) / ((float)spawns.segmentCount - 1));

		float weight = _currentWeights.difficultyWeight.GetWeight(goals, goalDistance);
		float needed = _currentWeights.difficultyBias.GetWeight(goals, goalDistance);

		for (int i=0; i < sectionSpawnCount; ++i) {
			int skip;
			// With probability weight, skip comes from needed rather than chance. For needed 0.5
			// and 6 free spawns, floor(0.49*6) is 2, which picks the third free spawn.
			if (Random.Range(0.0f, 1.0f) < weight) {
				skip = Mathf.FloorToInt((needed - 0.01f) * availableSpawns);
			}else{
				skip = Random.Range(0, availableSpawns);
			}
			int index = -1;
			float neededWeight = 0;
			SpawnMarker marker = null;
			// Walks past used or occupied spawns and past skip free ones to pick the next free one.
			for (int j=0; j < _selectedSpawns.Count; ++j) {
				if (_selectedSpawns[j].used) {
					continue;
				}

				GridPoint point = GridUtils.IndexToPoint(spawns.width, spawns.height, _selectedSpawns[j].index);
				
				if (zombies[point.x, point.y] != null) {
					continue;
				}
				
				if (skip > 0) {
					skip -= 1;
					continue;
				}else
				{
					SelectedSpawn s = _selectedSpawns[j];
					s.used = true;
					_selectedSpawns[j] = s;
					
					index = s.index;
					neededWeight = s.weight;
					marker = s.marker;
					break;
				}
			}
			
			// No free spawn is left, so the section ends early.
			if (index < 0) {
				break;
			}

			GridPoint pos = GridUtils.IndexToPoint(size.x, size.y, index);
			Vector3 spawnPos = GridUtils.PositionAtPoint (size.x, size.y, pos, spawns.scale) - new Vector3(0, 1.0f, 0);

			// Gives 1 when the bias weight is 0 and 1 - neededWeight when it is 1.
			float neededValue = Mathf.Lerp(1.0f, 1.0f - neededWeight, _currentWeights.difficultyNeededBias.GetWeight(goals, goalDistance));

			Zombie spawnedZombie = _collectionSpawner.SpawnZombie(_currentWeights, neededValue, goals, goalDistance);

			spawnedZombie.transform.position = spawnPos;
			spawnedZombie.Spawn(pos);

			if (marker) { 
				marker.SpawnZombie(spawnedZombie);
			}else{
				spawnedZombie.PlayIdle();
			}

			// The cell is marked occupied so later picks in this section pass it, and
			// availableSpawns drops so skip stays in range.
			zombies[pos.x, pos.y] = spawnedZombie;
			spawnedZombies.Add(spawnedZombie);

			availableSpawns--;
			_spawnedItems += 1;
		}

	}


	public void SetSegment(int segment)
	{
		_spawnSegment = segment;
	}

	public void StartTurn()
	{
		_lastTurnSpawnSegment = _spawnSegment;
		_lastTurnSpawnedItems = _spawnedItems;
		_lastTurnSpawnCount = _currentSpawnCount;
	}

	public void Rewind()
	{
		_spawnSegment = _lastTurnSpawnSegment;
		_spawnedItems = _lastTurnSpawnedItems;
		_currentSpawnCount = _lastTurnSpawnCount;
	}

	public void Continue()
	{
		// Adds on top of the current target; the weights stay as they are when continueWeights is
		// null.
		_currentSpawnCount += continueCount;
		if (continueWeights != null) {
			_currentWeights = continueWeights;
		}
	}

	public float ZombieRatios(ZombieGoal[] goals)
	{
		if(collection == null)
		{
			return 0.0f;
		}
		
		int counter = 0;
		
		for(int i = 0; i < goals.Length; i++)
		{
			if(goals[i].settings == null)
			{
				continue;
			}
			
			if(System.Array.IndexOf (collection.zombies, goals[i].settings.zombie) >= 0)
			{
				counter++;
			}
		}
		
		// Goals with null settings still count in the total. With 4 goals and 3 matching, this is
		// 0.75.
		return (float)counter/(float)goals.Length;
	}
	
	public int GetAdjustedTotalSpawns(ZombieGoal[] goals)
	{
		// The result is truncated; 0.75 times 20 gives 15.
		return (int)(ZombieRatios(goals) * totalSpawnPoints);
	}
	
	public int GetAdjustedTotalPossibleSpawns(ZombieGoal[] goals)
	{
		return (int)(ZombieRatios(goals) * totalPossibleZombieSpawns);
	}
	
	public int GetAdjustedZombieSpawnCount(ZombieGoal[] goals)
	{
		return (int)(ZombieRatios(goals) * totalZombieSpawns);
	}

	public override void Serialize(BinaryWriter writer)
	{
		base.Serialize(writer);
		
		writer.Write(collection.name);
		writer.Write(weights.name);
		// An empty name is written when there are no continue weights, and the reader passes it to
		// LoadWeights.
		writer.Write (continueWeights != null ? continueWeights.name : "");
		writer.Write (spawnCount);
		writer.Write (continueCount);
		writer.Write (spawnsRepeat);

	}
}
