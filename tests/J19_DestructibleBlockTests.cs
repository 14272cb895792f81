/*
 * Checks destructible terrain. The first test writes level data as three ints and 49 orientation
 * bytes, loads a block grid from it, creates the block objects, then hits the centre and checks
 * the carved pattern, the debris and Rewind. The second test drives DestructibleBlocks.Hit
 * directly on a hand-built Grid with different hit points and sizes. BlockAt finds a block through
 * the parent link on the collision component under a point.
 */
using System.IO;
using UnityEngine;
using Xunit;
using O = GridSpaceOrientation;

public class J19_DestructibleBlockTests : GameTest
{
	static DestructibleBlock BlockAt(Vector3 p)
	{
		// Takes the first collider within 0.1 of the point, which must carry a
		// DestructibleBlockCollision.
		return Physics.OverlapSphere(p, 0.1f)[0].GetComponent<DestructibleBlockCollision>().parent;
	}

	static O At(Grid g, int x, int y)
	{
		return g[new GridPoint(x, y)];
	}

	[Fact]
	public void J19_HitBreaksASquareWithSlopedCornersAndRewindRestoresIt()
	{
		// Level data: 7 by 7 cells of scale 1, all filled.
		MemoryStream m = new MemoryStream();
		BinaryWriter w = new BinaryWriter(m);
		// Width, height and scale, in the order the reader expects them before the cells.
		w.Write(7); w.Write(7); w.Write(1);
		for (int i = 0; i < 49; i++) w.Write((byte)O.Filled);
		// Rewinds the stream so the reader starts at the header.
		m.Position = 0;
		DestructibleBlockGrid grid = new DestructibleBlockGrid(new BinaryReader(m));
		ThemeSettings theme = LevelItemSettings.settings.defaultThemeSettings;
		grid.Initialize(LevelItemSettings.settings.destructibleBlockPrefab, theme.destructibleCollection, theme.destructibleCollectionDestroyed);

		DestructibleBlock centre = BlockAt(Vector3.zero);
		Transform piece = centre.brokenBlockPieces[0];
		// The hit falls inside a turn started here, and the Rewind below brings every cell back to
		// Filled.
		grid.StartTurn();
		Physics.OverlapSphere(Vector3.zero, 0.1f)[0].GetComponent<DestructibleBlockCollision>().Hit(new BulletHitInfo { point = Vector3.zero });

		// With 7 cells of scale 1, the origin is cell (3, 3). The hit carves the 3 by 3 square
		// around it, with outward-facing slopes on its corners, while cells beyond it stay filled.
		Assert.Equal(O.Upper_Right_Angled, At(grid, 2, 2));
		Assert.Equal(O.Upper_Left_Angled, At(grid, 4, 2));
		Assert.Equal(O.Bottom_Right_Angled, At(grid, 2, 4));
		Assert.Equal(O.Bottom_Left_Angled, At(grid, 4, 4));
		Assert.Equal(O.None, At(grid, 3, 3));
		Assert.Equal(O.None, At(grid, 2, 3));
		Assert.Equal(O.Filled, At(grid, 1, 3));
		Assert.Equal(O.Filled, At(grid, 3, 5));
		// Cell (2, 2), at world (-1, -1), now shows the destroyed material.
		Assert.Same(theme.destructibleCollectionDestroyed.material, BlockAt(new Vector3(-1f, -1f, 0f)).GetComponent<Renderer>().sharedMaterial);

		// Debris flies free, then shrinks away within two seconds.
		Assert.Null(piece.parent);
		Assert.True(piece.gameObject.activeSelf);
		Frames(30);
		// After 30 frames the piece is partly shrunk, and by 70 frames it has been deactivated.
		Assert.InRange(piece.localScale.x, 0.01f, 0.99f);
		Frames(40);
		Assert.False(piece.gameObject.activeSelf);

		grid.Rewind();
		Assert.All(grid.gridSpaces, o => Assert.Equal(O.Filled, o));
		// Rewind puts the pieces back under their block and restores their prefab scale and the
		// block's collider.
		Assert.Same(centre.transform, piece.parent);
		Assert.Equal(LevelItemSettings.settings.destructibleBlockPrefab.brokenBlockPieces[0].localScale, piece.localScale);
		Assert.True(centre.blockCollider.activeSelf);
		Assert.Same(centre, BlockAt(Vector3.zero));
	}

	[Fact]
	public void EvenHitsGrowTowardTheHitSideAngledCellsBreakAndEdgesAreSkipped()
	{
		// On 6 cells the origin is the boundary between cells 2 and 3, so (0.5, 0.5) is the centre
		// of cell (3, 3).
		Grid g = new Grid(6, 6);
		for (int i = 0; i < 36; i++) g.SetSpaceAtIndex(i, O.Filled);
		// An angled cell at (1, 1) that the second hit breaks completely.
		g.SetSpaceAtIndex(GridUtils.PointToIndex(6, 6, new GridPoint(1, 1)), O.Bottom_Left_Angled_Vertical);

		GameObject go = new GameObject("blocks");
		go.SetActive(false);
		DestructibleBlocks blocks = go.AddComponent<DestructibleBlocks>();
		ThemeSettings theme = LevelItemSettings.settings.defaultThemeSettings;
		blocks.grid = g;
		blocks.blockPrefab = LevelItemSettings.settings.destructibleBlockPrefab;
		blocks.collection = theme.destructibleCollection;
		blocks.destroyedCollection = theme.destructibleCollectionDestroyed;
		go.SetActive(true);

		// Cell (3,3) hit above and right of its centre: cells 3..4 by 3..4, all corners.
		BlockAt(new Vector3(0.5f, 0.5f, 0f)).Hit(new Vector3(0.7f, 0.7f, 0f), 2);
		Assert.Equal(O.Upper_Right_Angled, At(g, 3, 3));
		Assert.Equal(O.Bottom_Left_Angled, At(g, 4, 4));
		Assert.Equal(O.Filled, At(g, 2, 2));

		// Cell (1,1) hit below and left: cells 0..1 by 0..1; the angled cell breaks fully.
		BlockAt(new Vector3(-1.5f, -1.5f, 0f)).Hit(new Vector3(-1.7f, -1.7f, 0f), 2);
		Assert.Equal(O.Upper_Right_Angled, At(g, 0, 0));
		Assert.Equal(O.None, At(g, 1, 1));
		Assert.Equal(O.Filled, At(g, 2, 1));

		// A 3-wide hit on the corner cell reaches outside the grid; those cells are skipped.
		BlockAt(new Vector3(2.5f, -2.5f, 0f)).Hit(new Vector3(2.5f, -2.5f, 0f), 3);
		// The 3-wide area around (5, 0) spans x 4..6 and y -1..1; its corner (4, 1) becomes
		// sloped, while (3, 2) lies outside it.
		Assert.Equal(O.None, At(g, 5, 0));
		Assert.Equal(O.Bottom_Right_Angled, At(g, 4, 1));
		Assert.Equal(O.Filled, At(g, 3, 2));
	}

	[Fact]
	public void CreatedOrientationsHoldAnEmptySetEach()
	{
		BlockCollection c = new BlockCollection();
		c.CreateOrientations();
		// A freshly created orientation has no blocks, so its random pick is null.
		Assert.Null(c[O.Bottom_Right_Angled_Horizontal].randomBlock);
	}
}
