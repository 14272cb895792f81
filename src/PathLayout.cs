using UnityEngine;

/// <summary>
/// A line on the level map through the given local points, along which a segment's level buttons
/// are laid out.
/// </summary>
public class PathLayout : MonoBehaviour
{
	public Vector3[] points;

	/// <summary>
	/// World positions of count points spread evenly along the path, first to last.
	/// </summary>
	public Vector3[] PlacePoints(int count)
	{
		var result = new Vector3[count];
		var world = WorldPoints();
		var total = 0f;
		for (var i = 1; i < world.Length; i++)
		{
			total += Vector3.Distance(world[i - 1], world[i]);
		}
		var k = 0;
		var walked = 0f;
		for (var i = 0; i < count; i++)
		{
			// A single point goes to the path's start.
			var target = count > 1 ? total * i / (count - 1) : 0f;
			while (k < world.Length - 2 && walked + Vector3.Distance(world[k], world[k + 1]) < target)
			{
				walked += Vector3.Distance(world[k], world[k + 1]);
				k++;
			}
			var length = world.Length > 1 ? Vector3.Distance(world[k], world[k + 1]) : 0f;
			result[i] = length > 0f ? Vector3.Lerp(world[k], world[k + 1], (target - walked) / length) : world[k];
		}
		return result;
	}

	/// <summary>
	/// The world position on the path nearest to position, compared in the XY plane.
	/// </summary>
	public Vector3 ClosestPointOnPath(Vector2 position)
	{
		var world = WorldPoints();
		var best = world[0];
		var bestDistance = float.MaxValue;
		for (var i = 0; i + 1 < world.Length; i++)
		{
			// Projects the position onto the section, clamped to its ends.
			var ab = world[i + 1] - world[i];
			var lengthSq = ab.x * ab.x + ab.y * ab.y;
			var t = lengthSq > 0f ? Mathf.Clamp(((position.x - world[i].x) * ab.x + (position.y - world[i].y) * ab.y) / lengthSq, 0f, 1f) : 0f;
			var p = Vector3.Lerp(world[i], world[i + 1], t);
			var d = (p.x - position.x) * (p.x - position.x) + (p.y - position.y) * (p.y - position.y);
			if (d < bestDistance)
			{
				bestDistance = d;
				best = p;
			}
		}
		return best;
	}

	protected Vector3[] WorldPoints()
	{
		var world = new Vector3[points.Length];
		for (var i = 0; i < points.Length; i++)
		{
			world[i] = transform.TransformPoint(points[i]);
		}
		return world;
	}
}
