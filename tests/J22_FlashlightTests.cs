/*
 * Checks the flashlight's shadow mesh. The light has a radius-5 sphere trigger at the origin, and
 * each box collider inside it adds a quad of four vertices. The vertices on the box's near edge
 * stay in place and the other two are pushed far away, while unused quads collapse onto zero.
 */
using UnityEngine;
using Xunit;

public class J22_FlashlightTests : GameTest
{
	static Vector3[] Shadows(Flashlight light)
	{
		return light.GetComponent<MeshFilter>().sharedMesh.vertices;
	}

	static Flashlight Light()
	{
		GameObject go = new GameObject("light");
		go.SetActive(false);
		Flashlight light = go.AddComponent<Flashlight>();
		// The sphere trigger's radius sets how far the light reaches.
		go.GetComponent<SphereCollider>().isTrigger = true;
		go.GetComponent<SphereCollider>().radius = 5f;
		go.SetActive(true);
		return light;
	}

	static Transform Box(float x, float y)
	{
		GameObject go = new GameObject("box");
		go.transform.position = new Vector3(x, y, 0f);
		go.AddComponent<BoxCollider>();
		return go.transform;
	}

	static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
		Assert.Equal(0f, actual.z, 3);
	}

	[Fact]
	public void J22_BoxesInTheLightCastShadowQuadsAndLeavingRemovesThem()
	{
		Flashlight light = Light();
		Transform box = Box(2f, 0f);
		Frames(1);
		// Lit from the left, the box's left edge casts a quad reaching far to the right.
		Vector3[] v = Shadows(light);
		// For a unit box at x = 2, the near edge lies at x = 1.5 and spans y -0.5..0.5.
		AssertNear(new Vector3(1.5f, 0.5f, 0f), v[0]);
		AssertNear(new Vector3(1.5f, -0.5f, 0f), v[2]);
		Assert.True(v[1].x > 500f && v[3].x > 500f);
		// The second quad is unused and therefore collapsed.
		Assert.Equal(Vector3.zero, v[4]);

		box.position = new Vector3(20f, 0f, 0f);
		Frames(1);
		// Once the box leaves the range, every vertex is zero.
		Assert.All(Shadows(light), p => Assert.Equal(Vector3.zero, p));
	}

	[Fact]
	public void RemainingBoxesMoveUpOnlyBoxesCastAndAtMostFortyAreKept()
	{
		Flashlight light = Light();
		Transform first = Box(2f, 0f);
		Box(0f, 3f);
		GameObject ball = new GameObject("ball");
		ball.transform.position = new Vector3(-2f, 0f, 0f);
		ball.AddComponent<SphereCollider>();
		Frames(1);
		// The sphere casts nothing, so after the two boxes the third quad stays collapsed.
		Assert.Equal(Vector3.zero, Shadows(light)[8]);

		first.position = new Vector3(20f, 0f, 0f);
		Frames(1);
		// The box above now fills the first quad; the second is collapsed.
		Vector3[] v = Shadows(light);
		// The remaining box at (0, 3) moves up into the first quad, with its lower edge at y =
		// 2.5.
		AssertNear(new Vector3(-0.5f, 2.5f, 0f), v[0]);
		AssertNear(new Vector3(0.5f, 2.5f, 0f), v[2]);
		Assert.Equal(Vector3.zero, v[4]);

		// 45 more boxes exceed the 40 quads kept, so every quad ends up in use.
		for (int i = 0; i < 45; i++)
		{
			Box(-4f, 0f);
		}
		Frames(1);
		Assert.All(Shadows(light), p => Assert.NotEqual(Vector3.zero, p));
	}
}
