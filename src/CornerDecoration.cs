/*
 * Hangs random sprites in inside corners of the level grid. CreateData takes the smallest sprite
 * size in whole grid units and scans every empty interior cell. For each cell, ExploreCorner
 * checks in both mirror directions whether a free area of that size sits against a filled row and
 * a filled column that meet at a diagonal neighbour. Each qualifying spot is offset half a cell
 * toward its corner and, with even odds, gets a sprite. All sprites share one new parent and one
 * new material.
 */
using UnityEngine;
using System.Collections.Generic;

public class CornerDecoration : Decoration
{
    public Sprite[] items;

    public override void CreateData(LevelManager manager)
    {
        if(!shouldCreate)
        {
            return;
        }

        if(items.Length == 0)
        {
            return;
        }

        Grid g = manager.grid;

        float minWidth = float.MaxValue;
        float minHeight = float.MaxValue;
        for(int i = 0; i < items.Length; i++)
        {
            // Sprite size in world units is the pixel rect divided by pixels per unit. The
            // smallest width and height over all sprites size the search.
            float width = items[i].rect.width / items[i].pixelsPerUnit;
            float height = items[i].rect.height / items[i].pixelsPerUnit;

            minWidth = Mathf.Min(width, minWidth);
            minHeight = Mathf.Min(height, minHeight);
        }

        // The sizes are floored, so 2.6 by 1.2 becomes 2 by 1, and anything under one unit becomes
        // 0.
        int minWidthInt = Mathf.FloorToInt(minWidth);
        int minHeightInt = Mathf.FloorToInt(minHeight);

        List<Vector3> locations = new List<Vector3>(50);
        List<Vector3> locationsFlipped = new List<Vector3>(50);

        // The border ring is skipped, so the diagonal neighbours that ExploreCorner reads stay
        // inside the grid.
        for(int x = 1; x < g.width - 1; x++)
        {
            for(int y = 1; y < g.height - 1; y++)
            {
                //Make sure the current one is nothing.
                if(g[new GridPoint(x, y)] != GridSpaceOrientation.None)
                {
                    continue;
                }

                // A positive x amount puts the filled block at x-1 and extends the area toward +x;
                // the negative amount mirrors this. Both calls use a non-positive y amount, so the
                // block is at y+1 and the area extends toward lower y.
                bool isLeft = ExploreCorner(g, new GridPoint(x, y), minWidthInt, -minHeightInt);
                bool isRight = ExploreCorner(g, new GridPoint(x, y), -minWidthInt, -minHeightInt);

                if(isLeft)
                {
                    locations.Add(GridUtils.PositionAtPoint(g.width, g.height, new GridPoint(x, y), g.scale) + new Vector3(-0.5f, 0.5f, 0f) * g.scale);
                }

                if(isRight)
                {
                    locationsFlipped.Add(GridUtils.PositionAtPoint(g.width, g.height, new GridPoint(x, y), g.scale) + new Vector3(0.5f, 0.5f, 0f) * g.scale);
                }
            }
        }

        Transform parent = new GameObject("hangingsSolid").transform;
        Material m = new Material(Shader.Find("Sprites/Default"));
        m.renderQueue = 5000;

        for(int i = 0; i < locations.Count; i++)
        {
            // Spots found with a left corner get a mirrored sprite through a negative x scale.
            CreateHangingDecoration(parent, m, locations[i], true);
        }

        for(int i = 0; i < locationsFlipped.Count; i++)
        {
            CreateHangingDecoration(parent, m, locationsFlipped[i], false);
        }
    }

    public override void Clear()
    {

    }

    protected void CreateHangingDecoration(Transform parent, Material m, Vector3 position, bool flip)
    {
        // The integer Random.Range excludes 2, so half the candidate spots stay empty.
        if(Random.Range(0, 2) == 0)
        {
            return;
        }

        GameObject g = new GameObject("hanging_decoration");
        SpriteRenderer spr = g.AddComponent<SpriteRenderer>();
        spr.sprite = items[Random.Range(0, items.Length)];
        spr.sharedMaterial = m;

        Transform t = spr.transform;
        t.parent = parent;
        t.position = position;

        if(flip)
        {
            t.localScale = new Vector3(-1f, 1f, 1f);
        }
    }

    protected bool ExploreCorner(Grid grid, GridPoint start, int xAmount, int yAmount)
    {
        // A positive amount gives a multiplier of -1 and any other amount gives +1, pointing from
        // the start cell toward the corner block.
        int xMulti = xAmount > 0 ? -1 : 1;
        int yMulti = yAmount > 0 ? -1 : 1;

        //Require a filled block at our corner
        if(!GridOrientationUtils.CheckFilled(grid[new GridPoint(start.x + xMulti, start.y + yMulti)]))
        {
            return false;
        }

        //The directions in which the flat surfaces extend
        //Determines how far we need to explore in both directions
        int xStart;
        int xEnd;
        // The area spans from the start cell by the amount, in the direction of the amount's sign.
        // Running past either edge of the grid rejects the spot.
        if(xAmount > 0)
        {
            xStart = start.x;
            xEnd = start.x + xAmount;

            if(xEnd >= grid.width)
            {
                return false;
            }
        }
        else
        {
            xStart = start.x + xAmount;
            xEnd = start.x;

            if(xStart < 0)
            {
                return false;
            }
        }
        
        int yStart;
        int yEnd;
        if(yAmount > 0)
        {
            yStart = start.y;
            yEnd = start.y + yAmount;

            if(yEnd >= grid.height)
            {
                return false;
            }
        }
        else
        {
            yStart = start.y + yAmount;
            yEnd = start.y;

            if(yStart < 0)
            {
                return false;
            }
        }

        //Return false if there's a hole in our landing spot
        for(int x = xStart; x <= xEnd; x++)
        {
            // The row one step beyond the area in y must be filled along the area's whole width.
            if(!GridOrientationUtils.CheckFilled(grid[new GridPoint(x, start.y + yMulti)]))
            {
                return false;
            }
        }

        // The column one step beyond the area in x must be filled along the area's whole height,
        // which completes the corner.
        for(int y = yStart; y <= yEnd; y++)
        {
            if(!GridOrientationUtils.CheckFilled(grid[new GridPoint(start.x + xMulti, y)]))
            {
                return false;
            }
        }

        //Return false if there's something obstructing the location
        for(int x = xStart; x <= xEnd; x++)
        {
            // Every cell of the area, including the start cell, must be empty. For start (5,5)
            // with amounts 2 and -1, cell (4,6), row 6 for x 5..7 and column 4 for y 4..5 must be
            // filled, and the cells x 5..7, y 4..5 must be empty.
            for(int y = yStart; y <= yEnd; y++)
            {
                if(grid[new GridPoint(x, y)] != GridSpaceOrientation.None)
                {
                    return false;
                }
            }
        }

        return true;
    }
}
