/*
 * Precomputes two per-cell heatmaps for one firing cell on a level grid, showing where bouncing
 * shots travel, and draws them as gizmos. Either constructor copies the grid size and scale, then
 * calls SampleWeights. SampleWeights fires a fan of shots through SampleShot and normalizes the
 * shot counts, and Draw blends the two maps.
 */
using UnityEngine;

public class FiringPoint {

	public int width;
	public int height;
	public int scale;
	public int index;
	public int bounceCount;
	public float [] leastBounceWeights;
	public float [] mostShotsWeights;
	
	public FiringPoint (LevelSpawns s, int bounces, int ind)
	{
		width = s.width;
		height = s.height;
		scale = s.scale;
		bounceCount = bounces;
		index = ind;
		leastBounceWeights = new float[width*height];
		mostShotsWeights = new float[width*height];
		SampleWeights ();
	}

	public FiringPoint (LevelBaseSettings s, int bounces, int ind)
	{
		width = s.width;
		height = s.height;
		scale = s.scale;
		bounceCount = bounces;
		index = ind;
		leastBounceWeights = new float[width*height];
		mostShotsWeights = new float[width*height];
		SampleWeights ();
	}

	protected void SampleWeights ()
	{
		Vector3 pos = GridUtils.PositionAtIndex (width, height, index, scale) + new Vector3(0, 4, 0);

		// Fires 361 shots at half-degree steps from 0 to 180 degrees. With direction (sin, cos),
		// this sweeps from straight up, through +x, to straight down.
		for (int i=0; i<=360; i++) {
			SampleShot (pos, i * 0.5f);
		}

		float max = 0;
		for (int i=0; i<mostShotsWeights.Length; i++) {
			max = Mathf.Max (mostShotsWeights [i], max);
		}

		// Scales the counts so the most crossed cell becomes 1.
		for (int i=0; i<mostShotsWeights.Length; i++) {
			mostShotsWeights [i] /= max;
		}
	}

	protected void SampleShot (Vector3 origin, float angle)
	{
		Vector3 dir = new Vector3 (Mathf.Sin (angle*Mathf.Deg2Rad), Mathf.Cos (angle*Mathf.Deg2Rad), 0);
		Vector3 pos;

		Ray ray = new Ray (origin + dir*0.05f, dir);
		RaycastHit hit;

		int curIndex = GridUtils.IndexAtPosition (width, height, origin, false, scale);

		if (curIndex < 0)
			return;

		leastBounceWeights [curIndex] = 1;

		for (int j=0; j<bounceCount; j++) {
			if (!Physics.Raycast (ray, out hit, 1000, 38913)){
				break;
			}

			pos = ray.origin;
			dir = ray.direction;

			int count = 0;
			int cellIndex = GridUtils.IndexAtPosition (width, height, pos, false, scale);

			// Walks the segment from one integer x or y boundary to the next, with at most 100
			// steps per segment.
			for(float d = 0; d < hit.distance && count < 100; count++) {
				float dX = dir.x > 0 ? Mathf.Ceil (pos.x) - pos.x : Mathf.Floor (pos.x) - pos.x;
				float dY = dir.y > 0 ? Mathf.Ceil (pos.y) - pos.y : Mathf.Floor (pos.y) - pos.y;

				float ratioX = dir.x == 0 ? float.PositiveInfinity : dX / dir.x;
				float ratioY = dir.y == 0 ? float.PositiveInfinity : dY / dir.y;

				float delta = Mathf.Min (ratioX, ratioY);
				// must be atleast .01
				delta += 0.01f;

				d += delta;

				if(d >= hit.distance)
					break;

				pos += dir*delta;
				// check if index is in bounds. stop if not
				int newIndex = GridUtils.IndexAtPosition (width, height, pos, false, scale);

				if (newIndex < 0)
					break;

				if(newIndex != cellIndex) {
					cellIndex = newIndex;
					// Keeps the fewest bounces needed to reach the cell: a cell on the first
					// segment (j 0) scores 1, after one bounce 0.5, and after two about 0.33.
					leastBounceWeights [cellIndex] = Mathf.Max (1.0f / (j + 1), leastBounceWeights [cellIndex]);
					mostShotsWeights [cellIndex]++;
				}
			}

			// The next segment starts at the hit point, mirrored about the surface normal.
			ray = new Ray(hit.point, Vector3.Reflect (ray.direction, hit.normal));
		}
	}

	public void Draw(float weightSlider)
	{
		Gizmos.color = Color.cyan;

		Gizmos.DrawSphere (GridUtils.PositionAtIndex (width, height, index, scale), 0.5f*scale);

		Color colorLeast = new Color (0, 0, 1, 0.2f);
		Color colorMiddle = new Color (1, 1, 0, 0.2f);
		Color colorMost = new Color (1, 0, 0, 0.2f);

		for (int i = 0; i < leastBounceWeights.Length; i++) {

			// weightSlider 0 shows bounce weights only and 1 shows shot counts only. A val of 0.25
			// is coloured halfway between red and yellow, and 0.75 halfway from yellow to blue.
			float val = Mathf.Lerp (leastBounceWeights [i],mostShotsWeights [i], weightSlider);

			if (val == 0)
				continue;

			Vector3 pos = GridUtils.PositionAtIndex (width, height, i, scale);

			Gizmos.color = val < 0.5f ? Color.Lerp (colorMost, colorMiddle, val * 2) : Color.Lerp (colorMiddle, colorLeast, (val - 0.5f) * 2);
			Gizmos.DrawCube (pos, Vector3.one * scale);
		}
	}
}
