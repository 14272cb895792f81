/*
 * Checks the force-law bullet path preview and the bullet's flight along it. GetPathDrawer ties a
 * drawer to a gun transform, the bullet and a point manager. Draw fills `points` with arc segments
 * that bounce, mark targets and can end on a terminating hit. FireBullet then returns a force that
 * repeated MoveBullet calls carry by ref, together with the elapsed time and the offPath flag,
 * until the bullet leaves the path and flies on its own. Each test waits a frame after creating
 * the drawer and before drawing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class J16_AimPreviewTests : GameTest
{
	/// <summary>
	/// A 1 by 40 box centred at x, so the face the bullet meets is half a unit nearer the origin:
	/// the wall at 6.5 is struck at x = 6.
	/// </summary>
	static Collider Wall(float x)
	{
		GameObject go = new GameObject("wall");
		go.transform.position = new Vector3(x, 0f, 0f);
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = new Vector3(1f, 40f, 1f);
		return c;
	}

	/// <summary>
	/// Launch speed 10, speed range 10, gravity 2 downward and three bounces; the two masks are
	/// passed through unchanged so each test picks which layers collide and which end the path.
	/// </summary>
	static BulletMoveSettingsForce Settings(int collision, int terminate)
	{
		BulletMoveSettingsForce s = new BulletMoveSettingsForce();
		s.velocity = 10f;
		s.range = 10f;
		s.acceleration = new Vector3(0f, -2f, 0f);
		s.bounces = 3;
		s.collisionMask = collision;
		s.terminateMask = terminate;
		s.pathMaterial = Resources.Load<Material>("Art/Material");
		return s;
	}

	static Bullet NewBullet()
	{
		Bullet b = new GameObject("bullet").AddComponent<Bullet>();
		b.zombieNodes = new[] { new ZombieNode() };
		return b;
	}

	[Fact]
	public void J16_PathFollowsTheForceLawBouncesMarksZombiesAndTheBulletFollowsItThenFliesFree()
	{
		Collider right = Wall(6.5f);
		Collider left = Wall(-4.5f);
		Zombie zombie = (Zombie)Object.Instantiate(Resources.Load<Zombie>("Zombies/Zombie"), new Vector3(3f, -1f, 0f), Quaternion.identity);
		UIPointManager points = new GameObject("points").AddComponent<UIPointManager>();
		BulletMoveSettingsForce settings = Settings(1, 0);
		Bullet bullet = NewBullet();
		BulletPathDrawer path = settings.GetPathDrawer(new GameObject("gun").transform, bullet, points);
		Frames(1);

		path.Draw(Vector3.zero, new Vector3(10f, 0f, 0f));
		BulletMovePoint[] p = path.points;
		// 10 units per second to the right, falling as 0.5 * 2 * t^2: the wall at x = 6 is hit at t = 0.6.
		Assert.Same(right, p[0].hit.collider);
		Assert.Equal(6f, p[0].end.x, 3);
		// At t = 0.6 the drop is 0.5 * 2 * 0.36 = 0.36, inside this range.
		Assert.InRange(p[0].end.y, -0.4f, -0.32f);
		Assert.Equal(0.6f, p[0].endTime, 2);
		// Each segment starts where and when the previous one ended, so the drawn path is
		// continuous.
		Assert.Equal(p[0].end, p[1].start);
		Assert.Equal(p[0].endTime, p[1].startTime);
		// The bounce flips the horizontal speed, while the vertical speed picked up by t = 0.6, -2
		// * 0.6 = -1.2, carries over.
		Assert.Equal(-10f, p[1].velocity.x, 2);
		Assert.Equal(-1.2f, p[1].velocity.y, 1);
		Assert.Same(left, p[1].hit.collider);
		Assert.Same(right, p[2].hit.collider);
		// The zombie at (3, -1) lies under the first arc and is recorded as targeted.
		Assert.Contains(zombie, points.targetedZombies);

		Transform t = bullet.transform;
		Vector3 f = settings.FireBullet(t, Vector3.zero, Vector3.right);
		float time = 0f;
		bool offPath = false;
		List<Collider> bounces = new List<Collider>();
		// MoveBullet returns true on the frame of a bounce; the bullet must then sit exactly at
		// the end of the segment it just finished.
		while (!offPath)
		{
			Frames(1);
			RaycastHit h;
			if (settings.MoveBullet(t, path, ref f, ref time, ref offPath, out h))
			{
				Assert.Equal(p[bounces.Count].end, t.position);
				bounces.Add(h.collider);
			}
			// Stops the test from looping forever if the bullet never leaves the path.
			Assert.True(time < 3f);
		}
		Assert.Equal(new[] { right, left, right }, bounces);
		Vector3 at = t.position;
		Frames(1);
		RaycastHit free;
		// Once off the path, MoveBullet keeps moving the bullet freely; after the last bounce off
		// the right wall it travels left.
		settings.MoveBullet(t, path, ref f, ref time, ref offPath, out free);
		Assert.True(t.position.x < at.x);
	}

	[Fact]
	public void AimDistanceSetsSpeedTerminatingHitsEndThePathAndMarkTheGoalItem()
	{
		LevelGoalItem puppy = (LevelGoalItem)Object.Instantiate(Resources.Load<LevelGoalItem>("Goals/Puppy_Item"), new Vector3(8f, 0f, 0f), Quaternion.identity);
		UIPointManager points = new GameObject("points").AddComponent<UIPointManager>();
		// Bit 9 appears in both masks, so a collider on that layer is hit and also ends the path,
		// while bit 0 only collides.
		BulletMoveSettingsForce settings = Settings(1 | 1 << 9, 1 << 9);
		Transform gun = new GameObject("gun").transform;
		Bullet bullet = NewBullet();
		BulletPathDrawer path = settings.GetPathDrawer(gun, bullet, points);
		Frames(1);

		// 30 units or more of aim gives the full speed, velocity + range.
		path.Draw(Vector3.zero, new Vector3(30f, 0f, 0f));
		BulletMovePoint[] p = path.points;
		// An aim of 30 clamps the launch speed to velocity + range = 20.
		Assert.Equal(20f, p[0].velocity.x, 3);
		Assert.Equal(7.5f, p[0].end.x, 3);
		Assert.True(p[0].terminate);
		Assert.Same(puppy, points.targetedItem);
		// Segments after a terminating hit collapse onto its end point and end time.
		Assert.True(p[2].terminate);
		Assert.Equal(p[0].end, p[2].end);
		Assert.Equal(p[0].endTime, p[2].endTime);

		// The later arcs draw nothing: every vertex of their strip is at one point.
		MeshFilter[] arcs = gun.GetComponentsInChildren<MeshFilter>();
		// The drawer creates one mesh per segment under the gun, three in all here.
		Assert.Equal(3, arcs.Length);
		Vector3[] v = arcs[1].sharedMesh.vertices;
		Assert.All(v, x => Assert.Equal(v[0], x));
		// The first two vertices of a strip are 0.25 apart, which is the strip's width.
		Assert.Equal(0.25f, Vector3.Distance(arcs[0].sharedMesh.vertices[0], arcs[0].sharedMesh.vertices[1]), 3);

		// The bullet leaves the path at the terminating hit and flies into the item.
		Transform t = bullet.transform;
		Vector3 f = settings.FireBullet(t, Vector3.zero, Vector3.right * 2f);
		float time = 0f;
		bool offPath = false;
		RaycastHit h = new RaycastHit();
		// Steps up to 30 frames and stops at the first frame on which MoveBullet reports a
		// collider.
		for (int i = 0; i < 30 && h.collider == null; i++)
		{
			Frames(1);
			settings.MoveBullet(t, path, ref f, ref time, ref offPath, out h);
		}
		Assert.True(offPath);
		Assert.Same(puppy.GetComponent<Collider>(), h.collider);
	}

	[Fact]
	public void AnArcIntoOpenSpaceHandsOnItsEndAndVelocity()
	{
		// With no colliders in the scene, the first arc never hits anything and runs through all
		// of its steps.
		BulletPathDrawer path = Settings(1, 0).GetPathDrawer(new GameObject("gun").transform, NewBullet(), new GameObject("points").AddComponent<UIPointManager>());
		path.Draw(Vector3.zero, new Vector3(10f, 0f, 0f));
		// 200 steps of 0.05: at t = 10 the arc is at (100, -100), falling at 20.
		Assert.Equal(new Vector3(100f, -100f, 0f), path.points[1].start);
		Assert.Equal(-20f, path.points[1].velocity.y, 3);
	}
}
