/*
 * Builds one mesh of ivy quads hanging down from the tops of grid cells, using the same
 * mark-then-build layout as the grass decoration. A cell is marked when it and its left and right
 * neighbours are not None, the cell above is None, the column to its left has no mark in that row,
 * and a coin flip passes. Each marked cell becomes a square quad showing one of four texture
 * quarters, mirrored or not.
 */
using UnityEngine;

public class IvyDecoration : Decoration {
  public Material grassMaterial;

  public IvyDecoration() {}

  public override void CreateData(LevelManager manager) {
    Grid grid = manager.grid;

    bool[][] decos = new bool[grid.width][];
    int gCount = 0;

    // Create grid of deco points.
    for (int i = 0; i < decos.Length; i++) {
      decos[i] = new bool[grid.height];

      // Don't lay foliage at the first position.
      if (i == 0) {
        continue;
      }

      // Rows stop one short of the top so the k+1 check stays inside the grid; row 0 is never
      // used.
      for (int k = 1; k < decos[i].Length - 1; k++) {
        // Don't lay foliage when theres foliage next door.
        if (decos[i-1][k]) {
          continue;
        }

        if (grid[new GridPoint(i, k)] == GridSpaceOrientation.None) {
          continue;
        }

        // Don't lay foliage at the last position.
        if (i == decos.Length - 1) {
          continue;
        }

        if (grid[new GridPoint(i-1, k)] == GridSpaceOrientation.None) {
          continue;
        }

        if (grid[new GridPoint(i+1, k)] == GridSpaceOrientation.None) {
          continue;
        }

        if (grid[new GridPoint(i, k+1)] != GridSpaceOrientation.None) {
          continue;
        }

        if (Random.Range(0, 2) == 0) {
          continue;
        }

        decos[i][k] = true;
        gCount++;
      }
    }

    // Create needed geometry.
    Vector3[] v = new Vector3[4 * gCount];

    int gInd = 0;
    for (int i = 0; i < decos.Length; i++) {
      for (int k = 0; k < decos[i].Length; k++) {
        if (!decos[i][k]) {
          continue;
        }

        // dPos is the quad's top edge, 0.55 above the cell position at z -9.
        Vector3 dPos = GridUtils.PositionAtPoint(grid.width, grid.height, new GridPoint(i, k), 1f) + new Vector3(0f, 0.55f, -9f);
        // f is both the width and the drop; f = 4 gives a quad from x-2 to x+2 that hangs 4 below
        // dPos.
        float f = Random.Range(3.5f, 5.5f);
        float hF = f * 0.5f;

        // Create new square.
        int ind = gInd * 4;
        v[ind] = dPos + new Vector3(-hF, -f, 0f);
        v[ind + 1] = dPos + new Vector3(hF, -f, 0f);
        v[ind + 2] = dPos + new Vector3(-hF, 0f, 0f);
        v[ind + 3] = dPos + new Vector3(hF, 0f, 0f);

        gInd++;
      }
    }

    int[] t = new int[6 * gCount];
    // Vertices follow the same order as the grass quads: bottom-left 0, bottom-right 1, top-left
    // 2, top-right 3.
    for (int i = 0; i < gCount; i++) {
      int ind = i * 6;
      int vInd = i * 4;
      t[ind] = vInd;
      t[ind + 1] = vInd + 2;
      t[ind + 2] = vInd + 3;

      t[ind + 3] = vInd;
      t[ind + 4] = vInd + 3;
      t[ind + 5] = vInd + 1;
    }

    Vector2[] uvs = new Vector2[v.Length];
    for (int i = 0; i < gCount; i++) {
      bool flip = Random.Range(0, 2) == 0;
      int ind = i * 4;
      Vector2 offset = new Vector2(Random.Range(0, 2) == 0 ? 0f : 0.5f, Random.Range(0, 2) == 0 ? 0f : 0.5f);

      uvs[ind]     = new Vector2(flip ? 0f : 0.5f, 0f) + offset;
      uvs[ind + 1] = new Vector2(flip ? 0.5f : 0f, 0f) + offset;
      uvs[ind + 2] = new Vector2(flip ? 0f : 0.5f, 0.49f) + offset;
      uvs[ind + 3] = new Vector2(flip ? 0.5f : 0f, 0.49f) + offset;
    }

    Mesh mesh = new Mesh();
    mesh.vertices  = v;
    mesh.triangles = t;
    mesh.uv = uvs;
    mesh.RecalculateBounds();

    // When no cell qualifies, an empty mesh is still attached.
    GameObject go = new GameObject("foliage");
    MeshFilter meshF = go.AddComponent<MeshFilter>();
    MeshRenderer meshR = go.AddComponent<MeshRenderer>();
    meshF.sharedMesh = mesh;
    meshR.sharedMaterial = grassMaterial;

    Debug.Log("created");
  }

  public override void Clear() {
  }
}
