using System.Linq;
using UnityEngine;
using Xunit;

public class J23_DecorationTests : GameTest
{
	static DestructibleBlockGrid Filled(int w, int h, System.Func<int, int, bool> filled)
	{
		DestructibleBlockGrid g = new DestructibleBlockGrid(w, h);
		for (int i = 0; i < w * h; i++)
		{
			GridPoint p = GridUtils.IndexToPoint(w, h, i);
			g.SetSpaceAtIndex(i, filled(p.x, p.y) ? GridSpaceOrientation.Filled : GridSpaceOrientation.None);
		}
		return g;
	}

	static Transform[] Named(string name)
	{
		return Object.FindObjectsOfType<Transform>().Where(t => t.name == name).ToArray();
	}

	[Fact]
	public void J23_ThemeDecorationsPlaceFencesAndGrassWhereTheGridAllows()
	{
		// 40 by 12 cells with a solid floor, and a wall of 2 by 4 cells standing on it at x 14..15.
		LevelManager m = new GameObject("level").AddComponent<LevelManager>();
		m.grid = Filled(40, 12, (x, y) => y == 0);
		Wall wall = new GameObject("wall").AddComponent<Wall>();
		wall.width = 2;
		wall.height = 4;
		wall.transform.SetParent(m.transform, false);
		wall.transform.position = new Vector3(-5f, -3f, 0f);

		foreach (Decoration d in LevelItemSettings.settings.defaultThemeSettings.decorations)
		{
			d.CreateData(m);
		}

		// Left of the wall 14 cells are too few; right of it 24 cells hold one 14-cell fence.
		Transform fences = Named("fences").Single();
		Assert.Equal(1, fences.childCount);
		Vector3 f = fences.GetChild(0).position;
		Assert.InRange(f.x, -3.5f + 6.5f, -3.5f + 15.5f);
		Assert.Equal(-5.25f, f.y, 3);
		Assert.Equal(10f, f.z);

		// Each grass quad stands in an empty cell with empty sides and three filled cells below.
		Vector3[] v = Named("foliage").Single().GetComponent<MeshFilter>().sharedMesh.vertices;
		for (int i = 0; i < v.Length; i += 4)
		{
			GridPoint p = GridUtils.PointAtPosition(40, 12, (v[i] + v[i + 1]) * 0.5f + new Vector3(0f, 0.55f, 0f), false);
			Assert.Equal(1, p.y);
			Assert.InRange(p.x, 1, 38);
		}
	}

	[Fact]
	public void CornersHangOnlyUnderACeilingBesideAWall()
	{
		// 8 by 8: ceiling on row 6, walls in columns 0 and 7.
		LevelManager m = new GameObject("level").AddComponent<LevelManager>();
		m.grid = Filled(8, 8, (x, y) => y == 6 || x == 0 || x == 7);
		CornerDecoration corner = new CornerDecoration { items = new[] { new Sprite() } };

		for (int i = 0; i < 16; i++)
		{
			corner.CreateData(m);
		}

		Transform[] hung = Named("hanging_decoration");
		Assert.Equal(new[] { -3f, 3f }, hung.Select(t => t.position.x).Distinct().OrderBy(x => x));
		Assert.All(hung, t => Assert.Equal(2f, t.position.y));
		Assert.All(hung, t => Assert.Equal(t.position.x < 0f ? -1f : 1f, t.localScale.x));
	}

	[Fact]
	public void HangingsOfSpritesNarrowerThanAUnitTakeACellEach()
	{
		// 8 by 8 with a ceiling on row 6 and air above it.
		LevelManager m = new GameObject("level").AddComponent<LevelManager>();
		m.grid = Filled(8, 8, (x, y) => y == 6);
		m.spawnManager = new LevelSpawnManager { settings = LevelBaseSettings.LoadSettings("Default") };
		new HangingDecoration { items = new[] { new HangingDecorationItem { sprite = new Sprite { rect = new Rect(0, 0, 50, 50) } } } }.CreateData(m);
		Assert.Equal(7, Named("hanging_decoration").Length);
	}
}
