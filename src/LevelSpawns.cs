using UnityEngine;
using System.IO;

/// <summary>
/// The spawn grid of a level: one entry per cell, 0 for no spawn, otherwise the spawn's kind plus
/// one. Kind 0, 1 and 2 spawns favour needed zombies by 0, half and fully, and the level is split
/// into segments of segmentWidth columns.
/// </summary>
[System.Serializable]
public class LevelSpawns
{
	public int width;
	public int height;
	public int scale;
	public int segmentWidth;

	public byte[] points;

	public SpawnMarker[] markers { get; protected set; }

	public int segmentCount {
		get { return width / segmentWidth; }
	}

	public int spawnCount {
		get {
			int c = 0;
			for (int i=0; i < points.Length; ++i) {
				if (points[i] > 0) {
					c += 1;
				}
			}
			return c;
		}
	}

	public LevelSpawns(int w, int h, int s, int segment)
	{
		width = w;
		height = h;
		scale = s;
		segmentWidth = segment;
		points = new byte[w * h];
	}

	public LevelSpawns(BinaryReader reader) : this(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32())
	{
		points = reader.ReadBytes(points.Length);
	}

	public void Serialize(BinaryWriter writer)
	{
		writer.Write(width);
		writer.Write(height);
		writer.Write(scale);
		writer.Write(segmentWidth);
		writer.Write(points);
	}

	public bool InSegment(int index, int segment)
	{
		return index % width / segmentWidth == segment;
	}

	public int SegmentSpawnCount(int segment)
	{
		int c = 0;
		for (int i=0; i < points.Length; ++i) {
			if (points[i] > 0 && InSegment(i, segment)) {
				c += 1;
			}
		}
		return c;
	}

	/// <summary>
	/// Places a marker where each spawn's zombie appears.
	/// </summary>
	public void CreateMarkers(SpawnMarker prefab)
	{
		markers = new SpawnMarker[points.Length];

		for (int i=0; i < points.Length; ++i) {
			if (points[i] == 0) {
				continue;
			}

			markers[i] = Object.Instantiate(prefab);
			markers[i].transform.position = GridUtils.PositionAtIndex(width, height, i, scale) - new Vector3(0, 1.0f, 0);
		}
	}
}
