using UnityEngine;
using System.Collections.Generic;

public struct SpawnSegment
{
  public Vector3 start;
  public Vector3 end;

  public SpawnSegment(Vector3 s, Vector3 e)
  {
    this.start = s;
    this.end = e;
  }
}

public class LevelGoalPuppySettings : LevelGoalSettings {
  public LevelGoalPuppySettings() {}

  public override LevelGoalItem[] SpawnItems(LevelManager m, LevelGoal g) {
    // Each path point gives at most one segment, picked at random from its own list.
    List<SpawnSegment> segments = new List<SpawnSegment>(m.pathPoints.Length * 4);

    for (int i = 0; i < m.pathPoints.Length; i++) {
      List<SpawnSegment> segs = new List<SpawnSegment>(m.pathPoints[i].movePoints.Length);
      // A static last point has no run after it, so it is never a segment's start.
      for (int k = 0; k < m.pathPoints[i].movePoints.Length - 1; k++) {
        if (m.pathPoints[i].movePoints[k].type != PathMovePoint.PathMovePointType.Static) {
          continue;
        }

        Vector3 a = m.pathPoints[i].movePoints[k].position;
        Vector3 b = m.pathPoints[i].movePoints[k+1].position;
        // Runs shorter than 8 units are skipped, and 4 are trimmed from each end, so items stay at
        // least 4 units from both points.
        if (b.x - a.x < 8f) {
          continue;
        }

        segs.Add(new SpawnSegment(a + new Vector3(4f, 0f, 0f), b - new Vector3(4f, 0f, 0f)));
      }

      if (segs.Count == 0) {
        continue;
      }

      segments.Add(segs[Random.Range(0, segs.Count)]);
    }

    // Use the Secretary algorithm to choose segments.
    // We do this to space out items a little bit, but this is fairly
    // randomized. The worst case result of this (if you run it 14
    // bajillion times or something) is that all the quads go in one
    // segment.
    int itemsLeft = g.spawnCount;
    LevelGoalItem[] items = new LevelGoalItem[itemsLeft];

    // Each segment is taken with chance 1 / (rem - itemsLeft + 1), so once rem equals itemsLeft
    // every remaining segment is taken. E.g. 5 segments and 2 items give 1/4 at the first.
    // Unfilled slots stay null.
    for (int i = 0; i < segments.Count; i++) {
      if (itemsLeft <= 0) {
        break;
      }

      int rem = segments.Count - i;
      if (Random.Range(0, rem - itemsLeft + 1) != 0) {
        continue;
      }

      items[g.spawnCount - itemsLeft] = SpawnItem(m, segments[i]);
      itemsLeft--;
    }

    return items;
  }

  protected LevelGoalItem SpawnItem(LevelManager m, SpawnSegment segment) {
    // One unit below a random point on the segment.
    Vector3 pos = Vector3.Lerp(segment.start, segment.end, Random.Range(0f, 1f)) - new Vector3(0f, 1f, 0f);
    LevelGoalItem newItem = Instantiate(item, pos, Quaternion.identity) as LevelGoalItem;
    // Instantiate names the copy with a "(Clone)" suffix; restoring the name keeps CheckItem's
    // name match working.
    newItem.name = item.name;
    newItem.Spawn(m);
    return newItem;
  }
}
