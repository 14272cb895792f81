using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// The spawn grid of a level and the spawn points picked from it for each section.
/// </summary>
[System.Serializable]
public class SpawnSettings
{
	public LevelSpawns spawns;

	protected List<SelectedSpawn> _selectedSpawns = new List<SelectedSpawn>();

	public SpawnSettings(LevelBaseSettings s)
	{
		spawns = new LevelSpawns(s.width, s.height, s.scale, s.segmentWidth);
	}

	public SpawnSettings(BinaryReader reader)
	{
		spawns = new LevelSpawns(reader);
	}

	public virtual void Serialize(BinaryWriter writer)
	{
		spawns.Serialize(writer);
	}

	protected void BeginLoad()
	{
		_selectedSpawns.Clear();
	}

	/// <summary>
	/// Picks at random k0 spawns of kind 0, k1 of kind 1 and k2 of kind 2 from the segment, or all
	/// of a kind when it has fewer.
	/// </summary>
	protected void SelectSpawns(int segment, int k0, int k1, int k2)
	{
		_selectedSpawns.Clear();

		int[] counts = { k0, k1, k2 };
		List<int> found = new List<int>();

		for (int k=0; k < counts.Length; ++k) {
			found.Clear();
			for (int i=0; i < spawns.points.Length; ++i) {
				if (spawns.points[i] == k + 1 && spawns.InSegment(i, segment)) {
					found.Add(i);
				}
			}

			for (int n=0; n < counts[k] && found.Count > 0; ++n) {
				int j = Random.Range(0, found.Count);
				AddSpawn(found[j]);
				found.RemoveAt(j);
			}
		}
	}

	/// <summary>
	/// Takes every spawn of the segment, whatever its kind.
	/// </summary>
	protected void SelectAllSpawns(int segment, int k0, int k1, int k2)
	{
		_selectedSpawns.Clear();

		for (int i=0; i < spawns.points.Length; ++i) {
			if (spawns.points[i] > 0 && spawns.InSegment(i, segment)) {
				AddSpawn(i);
			}
		}
	}

	protected void AddSpawn(int index)
	{
		SelectedSpawn s = new SelectedSpawn();
		s.index = index;
		s.weight = (spawns.points[index] - 1) * 0.5f;
		s.marker = spawns.markers != null ? spawns.markers[index] : null;
		_selectedSpawns.Add(s);
	}
}
