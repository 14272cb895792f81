/*
 * Lays level and gate buttons along paths on the map. Each LevelPathSegment holds a PathLayout and
 * stored points marked LEVEL or GATE. CreatePoints, reached through SampleSegment, samples the
 * path and slots gates in between levels, while MovePoint snaps a point back onto the path. At
 * runtime Start calls CreateLevels on each segment, which creates one button per stored point.
 * FindSegments makes one segment per child PathLayout, and OnDrawGizmos draws the points in the
 * layout's local space.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelPathSegmentPoint
{
	public Vector2 position;
	public LevelPathSegmentPointType type;
	
	public LevelPathSegmentPoint(Vector2 pos, LevelPathSegmentPointType t)
	{
		position = pos;
		type = t;
	}
}

[Serializable]
public class LevelPathSegment
{
	public PathLayout path;
	public LevelPathSegmentPoint[] points;
	public int start; // first gateless level index
	public int end; // last gateless level index + 1
	
	public void CreateLevels(Transform parent, Menu manager, UILevelButton button, UIGateButton gateButton)
	{
		// The first LEVEL point gets index start-1. A gate receives the current index before any
		// increment, so it shares its index with the level button that follows it.
		var index = start - 1;
		for (var i = 0; i < points.Length; i++)
		{
			if (points[i].type == LevelPathSegmentPointType.LEVEL)
			{
				var levelInst = UnityEngine.Object.Instantiate<UILevelButton>(button);
				levelInst.transform.SetParent(parent, false);
				levelInst.transform.localPosition = points[i].position;
				levelInst.Initialize(manager, index);
				index++;
			}
			else
			{
				var gateInst = UnityEngine.Object.Instantiate<UIGateButton>(gateButton);
				gateInst.transform.SetParent(parent, false);
				gateInst.transform.localPosition = points[i].position;
				gateInst.Initialize(manager, index);
			}
		}
	}

	public void CreatePoints(Transform t, GateInfo[] gates)
	{
		var index = start - 1;
		// The count is one point per level from start-1 up to end-1, plus one per gate in that
		// range. For example, start 1, end 5 and a gate at level 2 gives 5 + 1 = 6 points.
		var count = end - index;
		for (var i = 0; i < gates.Length; i++)
		{
			if (gates[i].level >= index && gates[i].level < end)
			{
				count++;
			}
		}
		var rawPoints = path.PlacePoints(count);
		points = new LevelPathSegmentPoint[rawPoints.Length];
		var n = 0;
		// For each level n, a matching gate takes the current point first, then the level takes
		// the next one. With a gate at level 2 the order is L0 L1 G L2 L3 L4, which matches how
		// CreateLevels assigns indexes.
		for (var i = 0; i < points.Length; i++)
		{
			foreach (var gate in gates)
			{
				if (gate.level == index + n)
				{
					points[i] = new LevelPathSegmentPoint(t.InverseTransformPoint(rawPoints[i]), LevelPathSegmentPointType.GATE);
					i++;
					break;
				}
			}
			points[i] = new LevelPathSegmentPoint(t.InverseTransformPoint(rawPoints[i]), LevelPathSegmentPointType.LEVEL);
			n++;
		}
	}

	public void MovePoint(Transform t, int ind, Vector2 pos)
	{
		if (ind < 0 || ind >= points.Length)
		{
			return;
		}
		// The position is snapped to the nearest point on the path and stored in the layout's
		// local space, like the sampled points.
		points[ind].position = t.InverseTransformPoint(path.ClosestPointOnPath(pos));
	}

	public void Draw(float scale)
	{
		for (int i = 0; i < points.Length; i++)
		{
			Gizmos.color = points[i].type == LevelPathSegmentPointType.LEVEL ? Color.white : Color.cyan;
			Gizmos.DrawSphere(points[i].position, scale);
		}
	}
}

public class UILevelLayout : MonoBehaviour
{
	public Menu manager;
	public UILevelButton levelButton;
	public UIGateButton gateButton;
	public LevelPathSegment[] segments;
	public float pointScale;
		
	protected void Start()
	{
		var listContainer = transform;
		for (var i = 0; i < segments.Length; i++)
		{
			segments[i].CreateLevels(listContainer, manager, levelButton, gateButton);
		}
	}
	
	public void SampleSegment(int index)
	{
		// If no directory loads, the segment keeps its existing points.
		var dir = LevelsDirectory.LoadDirectory();
		if (dir == null)
		{
			return;
		}
		segments[index].CreatePoints(transform, dir.gates);
	}

	public void FindSegments()
	{
		var paths = GetComponentsInChildren<PathLayout>();
		segments = new LevelPathSegment[paths.Length];
		for (var i = 0; i < segments.Length; i++)
		{
			segments[i] = new LevelPathSegment();
			segments[i].path = paths[i];
		}
	}

	private void OnDrawGizmos()
	{
		// Points are stored in local space, so the gizmo matrix draws them where they appear in
		// the scene.
		Gizmos.matrix = transform.localToWorldMatrix;
		for (int i = 0; i < segments.Length; i++)
		{
			segments[i].Draw(pointScale);
		}
	}
}
