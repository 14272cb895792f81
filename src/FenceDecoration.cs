/*
 * Places fence props along long open floors. CreateData marks a cell occupied if the grid has a
 * block there or if a passthrough platform or a wall covers it. An empty cell is flagged when it
 * rests on an occupied cell or on row 0, and its own cell plus the next nine cells of increasing y
 * hold nothing occupied. Flagged runs in each row become areas once long enough, and each area
 * gets as many fences, 14 units apart, as fit.
 */
using UnityEngine;
using System.Collections.Generic;

public class FenceDecoration : Decoration
{
    public override void CreateData(LevelManager manager)
    {
        Grid g = manager.grid;
        bool[][] filled = new bool[g.width][];
        for(int i = 0; i < filled.Length; i++)
        {
            filled[i] = new bool[g.height];
            for(int j = 0; j < filled[i].Length; j++)
            {
                filled[i][j] = g[new GridPoint(i, j)] != GridSpaceOrientation.None;
            }
        }

        PassthroughPlatform[] platforms = manager.GetComponentsInChildren<PassthroughPlatform>();
        for(int i = 0; i < platforms.Length; i++)
        {
            // Platforms are centred on their transform, so the left cell centre sits half the
            // width minus half a cell to the left. A platform of width 4 at x 10 gives 8.5 and
            // covers four cells from there.
            GridPoint leftPoint = GridUtils.PointAtPosition(g.width, g.height,
                                                            platforms[i].transform.position -
                                                            new Vector3(platforms[i].width * 0.5f - 0.5f, 0f, 0f), false, 1f);

            for(int j = 0; j < platforms[i].width; j++)
            {
                int newX = leftPoint.x + j;
                // Cells that fall outside the grid are skipped rather than clamped.
                if(newX >= g.width || newX < 0)
                {
                    continue;
                }

                if(leftPoint.y >= g.height || leftPoint.y < 0)
                {
                    continue;
                }

                filled[newX][leftPoint.y] = true;
            }
        }

        Wall[] walls = manager.GetComponentsInChildren<Wall>();
        for(int i = 0; i < walls.Length; i++)
        {
            // Walls are handled the same way along both axes, starting from their bottom-left
            // cell.
            GridPoint bottomLeft = GridUtils.PointAtPosition(g.width, g.height,
                                                             walls[i].transform.position - new Vector3(walls[i].width * 0.5f - 0.5f, walls[i].height * 0.5f - 0.5f, 0f),
                                                             false, 1f);

            for(int x = 0; x < walls[i].width; x++)
            {
                int newX = bottomLeft.x + x;
                for(int y = 0; y < walls[i].height; y++)
                {
                    int newY = bottomLeft.y + y;

                    if(newX >= g.width || newX < 0)
                    {
                        continue;
                    }

                    if(newY >= g.height || newY < 0)
                    {
                        continue;
                    }

                    filled[newX][newY] = true;
                }
            }
        }

        bool[][] hasFence = new bool[g.width][];
        for(int i = 0; i < hasFence.Length; i++)
        {
            hasFence[i] = new bool[g.height];
            for(int j = 0; j < hasFence[i].Length; j++)
            {
                if(filled[i][j])
                {
                    continue;
                }

                // A cell qualifies only if the cell below it is occupied. Row 0 has no cell below
                // and passes this test.
                if(j > 0 && !filled[i][j-1])
                {
                    continue;
                }

                bool clearAbove = true;
                // k starts at 0, so the cell itself is included. The check stops early at the top
                // of the grid, so cells near the top can still qualify.
                for(int k = 0; k < 10; k++)
                {
                    if(j + k >= g.height)
                    {
                        break;
                    }

                    if(filled[i][j+k])
                    {
                        clearAbove = false;
                        break;
                    }
                }

                if(!clearAbove)
                {
                    continue;
                }

                hasFence[i][j] = true;
            }
        }

        List<GridArea> areas = new List<GridArea>(30);
        for(int y = 0; y < g.height; y++)
        {
            // runCounter is one less than the current run length, and -1 means no run is open.
            int runCounter = -1;
            for(int x = 0; x < g.width; x++)
            {
                if(hasFence[x][y])
                {
                    runCounter++;
                }
                else
                {
                    // A run is kept when runCounter reaches 14, which is 15 cells. A run ending
                    // before x 18 with runCounter 14 records start 18 - 14 = 4 and width 14.
                    if(runCounter < 14)
                    {
                        runCounter = -1;
                    }
                    else
                    {
                        areas.Add(new GridArea(new GridPoint(x - runCounter, y), runCounter, 1));
                        runCounter = -1;
                    }
                }
            }

            // A run still open at the end of the row is recorded using the same threshold.
            if(runCounter >= 14)
            {
                areas.Add(new GridArea(new GridPoint(g.width - runCounter - 1, y), runCounter, 1));
            }
        }
        
        Transform parent = new GameObject("fences").transform;
        Transform fencePrefab = (Resources.Load("Gameplay/parallax_fence") as GameObject).transform;
        for(int i = 0; i < areas.Count; i++)
        {
            GridArea a = areas[i];
            // A width of 30 fits 2 fences and leaves 2 units of random shift, added to the fixed
            // 6.5 offset.
            int count = a.width / 14;
            float randomAmount = a.width - count * 14;

            Vector3 start = GridUtils.PositionAtPoint(g.width, g.height, a.start, 1f);
            start.x += (Random.Range(0f, randomAmount) + 6.5f);
            start.y -= 0.75f;
            start.z = 10f;

            for(int j = 0; j < count; j++)
            {
                Transform t = Instantiate<Transform>(fencePrefab);
                t.position = start + new Vector3(j * 14f, 0f, 0f);
                // Each fence gets a random tilt of up to 2.5 degrees either way.
                t.eulerAngles = new Vector3(0f, 0f, Random.Range(-2.5f, 2.5f));
                t.parent = parent;
            }
        }
    }

    public override void Clear()
    {

    }
}
