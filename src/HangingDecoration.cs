/*
 * Places hanging sprites along horizontal runs of grid cells. CreateData sizes runs by the
 * smallest item sprite, scans every row and sorts runs into two lists by the cell above, and
 * splits the first list's long runs to the widest sprite. CreateAreaSprites then puts one randomly
 * chosen fitting sprite at a random spot in each run, all under one parent object with a shared
 * material.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HangingDecorationItem {
  public Sprite sprite;
  /// <summary>
  /// When true, the item may also appear in belowAreas runs and is drawn 0.5 below the row at z
  /// -5.4, rather than 0.5 above at z -5.6.
  /// </summary>
  public bool below;
}

public class HangingDecoration : Decoration {
  public HangingDecorationItem[] items;

  public HangingDecoration() {}

  public override void CreateData(LevelManager manager) {
    if (!shouldCreate) {
      return;
    }

    if (items.Length == 0) {
      return;
    }

    // Choose a sprite to base this off of.
    Grid grid = manager.grid;
    LevelBaseSettings settings = manager.spawnManager.settings;

    // World size is rect pixels divided by pixels per unit; every item's sprite is read, so each
    // must be set.
    float minWI = float.MaxValue;
    float minHI = float.MaxValue;
    float maxWI = 0f;
    for (int i = 0; i < items.Length; i++) {
      float rW = items[i].sprite.rect.width / items[i].sprite.pixelsPerUnit;
      float rH = items[i].sprite.rect.height / items[i].sprite.pixelsPerUnit;
      minWI = Mathf.Min(rW, minWI);
      minHI = Mathf.Min(rH, minHI);
      maxWI = Mathf.Max(rW, maxWI);
    }

    // Flooring the smallest sizes gives the run length and depth that even the smallest sprite
    // needs; a 2.7 by 1.4 unit sprite gives 2 and 1.
    int neededWidth = Mathf.FloorToInt(minWI);
    int neededHeight = Mathf.FloorToInt(minHI);

    // Play area centred on the origin, physicalWidth by physicalHeight; cells whose position falls
    // outside it are not counted.
    Bounds bounds = new Bounds(
      Vector3.zero,
      new Vector3(settings.physicalWidth, settings.physicalHeight, 1f)
    );
    List<GridArea> staticAreas = new List<GridArea>(30);
    List<GridArea> belowAreas = new List<GridArea>(30);

    // Go over each space at each height, making sure they have enough space.
    for (int h = neededHeight; h < grid.height - 1; h++) {
      int cWidth = -1;
      int cBelowWidth = -1;
      for (int w = 0; w < grid.width; w++) {
        bool shouldCount = true;

        // Must be in the play area.
        shouldCount &= bounds.Contains(GridUtils.PositionAtPoint(grid.width, grid.height, new GridPoint(w, h), grid.scale));

        // Must be air.
        shouldCount &= grid[new GridPoint(w, h)] != GridSpaceOrientation.None;

        // Must be air neededHeight below it.
        for (int o = 1; o <= neededHeight; o++) {
          shouldCount &= grid[new GridPoint(w, h-o)] == GridSpaceOrientation.None;
          if (!shouldCount) {
            break;
          }
        }

        // The cell above picks the list: None sends the cell's run to staticAreas, anything else
        // to belowAreas.
        bool isBelow = grid[new GridPoint(w, h+1)] == GridSpaceOrientation.None;
        cWidth = IncrementAreaWidth(staticAreas, isBelow && shouldCount, w, h, cWidth, neededWidth);
        cBelowWidth = IncrementAreaWidth(belowAreas, !isBelow && shouldCount, w, h, cBelowWidth, neededWidth);
      }
      // Runs still open at the end of a row reach the last column, so they start at grid.width -
      // cWidth - 1.
      if (cWidth >= neededWidth) {
        staticAreas.Add(new GridArea(new GridPoint(grid.width - cWidth - 1, h), cWidth, neededHeight));
      }
      if (cBelowWidth >= neededWidth) {
        belowAreas.Add(new GridArea(new GridPoint(grid.width - cBelowWidth - 1, h), cBelowWidth, 1));
      }
    }

    // At least one cell, so sprites all narrower than a unit still split the areas cell by cell.
    int maxWidth = Mathf.Max(Mathf.FloorToInt(maxWI), 1);
    SplitAreas(staticAreas, maxWidth);

    Transform hangingsParent = new GameObject("hangings").transform;
    // One material for every hanging sprite; render queue 5000 draws it after Unity's standard
    // queues.
    Material spritesMaterial = new Material(Shader.Find("Sprites/Default"));
    spritesMaterial.renderQueue = 5000;

    GRList<int> inds = new GRList<int>(items.Length);
    // Static runs accept any fitting item; belowAreas runs accept only items with below set.
    CreateAreaSprites(staticAreas, inds, grid, spritesMaterial, hangingsParent, false);
    CreateAreaSprites(belowAreas, inds, grid, spritesMaterial, hangingsParent, true);
  }

  public override void Clear() {
  }

  /// <summary>
  /// Run length is tracked from -1, so after n occupied cells width is n-1. A run ending at x
  /// starts at x-width-1: cells 3, 4, 5 give width 2 at x = 6 and an area starting at 3. Short runs
  /// are dropped, and -1 restarts the count.
  /// </summary>
  protected int IncrementAreaWidth(List<GridArea> areas, bool occupied, int x, int y, int width, int neededWidth) {
    if (occupied) {
      return width + 1;
    } else if (width >= neededWidth) {
      areas.Add(new GridArea(new GridPoint(x-width-1, y), width, 1));
      return -1;
    } else {
      return -1;
    }
  }

  /// <summary>
  /// Only the first count entries are originals. A split one is removed, so the next original moves
  /// into slot i and i stays. Its pieces are appended past count and never split again.
  /// </summary>
  protected void SplitAreas(List<GridArea> areas, int maxWidth) {
    int count = areas.Count;
    int i = 0;
    while (i < count) {
      GridArea area = areas[i];
      int numSplits = area.width / maxWidth;
      if (numSplits == 0) {
        i++;
        continue;
      }
      areas.RemoveAt(i);
      // Pieces share the leftover evenly where it divides, and the last piece takes the rest:
      // width 10 with maxWidth 3 gives 3, 3 and 4 at offsets 0, 3 and 6, while width 5 gives a
      // single piece of 5.
      int extra = (area.width - numSplits * maxWidth) / numSplits;
      int width = maxWidth + extra;
      for (int split = 0; split < numSplits; split++) {
        GridArea newArea = new GridArea(
          new GridPoint(area.start.x + width * split, area.start.y),
          width,
          area.height
        );
        areas.Add(newArea);
      }

      GridArea lastArea = areas[areas.Count - 1];
      lastArea.width += (area.width - numSplits * width);
      areas[areas.Count - 1] = lastArea;

      count--;
    }
  }

  /// <summary>
  /// inds is a reused buffer of eligible item indices, emptied after each area.
  /// </summary>
  protected void CreateAreaSprites(List<GridArea> areas, GRList<int> inds, Grid grid, Material spritesMaterial, Transform hangingsParent, bool belowOnly) {
    foreach (GridArea area in areas) {
      for (int i = 0; i < items.Length; i++) {
        if (belowOnly && !items[i].below) {
          continue;
        }

        // An item fits when its floored world width is no more than the area width.
        if (Mathf.Floor(items[i].sprite.rect.width / items[i].sprite.pixelsPerUnit) > area.width) {
          continue;
        }

        inds.Add(i);
      }

      if (inds.Count == 0) {
        continue;
      }

      HangingDecorationItem item = items[inds[Random.Range(0, inds.Count)]];

      float width = item.sprite.rect.width / item.sprite.pixelsPerUnit;

      float yAdd;
      float zOff;
      if (item.below) {
        yAdd = -0.5f;
        zOff = -5.4f;
      } else {
        yAdd = 0.5f;
        zOff = -5.6f;
      }

      // posA and posB inset the sprite's centre by half its width from the run's start and end, so
      // the random Lerp keeps it roughly inside the run.
      Vector3 posA = GridUtils.PositionAtPoint(grid.width, grid.height, area.start, grid.scale) + new Vector3(0.5f*width-0.5f, yAdd, zOff);
      Vector3 posB = GridUtils.PositionAtPoint(grid.width, grid.height, new GridPoint(area.start.x + area.width, area.start.y), grid.scale) + new Vector3(-0.5f*width+0.5f, yAdd, zOff);

      GameObject newGo = new GameObject("hanging_decoration");
      SpriteRenderer r = newGo.AddComponent<SpriteRenderer>();
      r.sprite = item.sprite;
      r.sharedMaterial = spritesMaterial;

      newGo.transform.position = Vector3.Lerp(posA, posB, Random.Range(0f, 1f));
      newGo.transform.parent = hangingsParent;
      inds.Clear();
    }
  }
}
