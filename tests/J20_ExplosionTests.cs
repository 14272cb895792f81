/*
 * Checks explosions. CreateExplosion takes a position and two numbers, kills zombies and loses
 * puppies within reach, raises onExplosion once, plays one pooled effect and pushes Explosive
 * crates. A crate is a gravity-free box on layer 10 with one hit, a move distance of 3, an area of
 * 2, a hidden flash and an activation node. A crate hit by an explosion slides away from it, and a
 * second blast can set off its own square-shaped explosion.
 */
using UnityEngine;
using Xunit;

public class J20_ExplosionTests : GameTest
{
	static Zombie SpawnZombie(float x, float y)
	{
		return (Zombie)Object.Instantiate(Resources.Load<Zombie>("Zombies/Zombie"), new Vector3(x, y, 0f), Quaternion.identity);
	}

	/// <summary>
	/// Built inactive so the component is set up before its activation runs; with gravity off, the
	/// body stays where it is placed.
	/// </summary>
	static T Body<T>(string name, Vector3 p, int layer) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.layer = layer;
		go.transform.position = p;
		go.AddComponent<BoxCollider>();
		go.AddComponent<Rigidbody>().useGravity = false;
		return go.AddComponent<T>();
	}

	static Explosive Crate(Vector3 p)
	{
		Explosive e = Body<Explosive>("crate", p, 10);
		e.hits = 1;
		e.moveDistance = 3;
		e.area = 2;
		e.flash = new GameObject("flash");
		e.flash.SetActive(false);
		e.gameObject.AddComponent<ExplosionActivationNode>().explosive = e;
		e.gameObject.SetActive(true);
		return e;
	}

	[Fact]
	public void J20_ExplosionKillsZombiesHurtsPuppiesPushesCratesPlaysEffectAndTellsListeners()
	{
		// Particle assets are loaded before any explosion is created.
		Explosion.LoadParticle();
		Zombie near = SpawnZombie(2f, -1f);
		Zombie far = SpawnZombie(9f, -1f);
		LevelGoalItemPuppy puppy = (LevelGoalItemPuppy)Object.Instantiate(Resources.Load<LevelGoalItemPuppy>("Goals/Puppy_Item"), new Vector3(-2f, 0f, 0f), Quaternion.identity);
		Explosive crate = Crate(new Vector3(2f, 2f, 0f));
		int heard = 0;
		Explosion.onExplosion += p => heard++;
		Frames(1);

		Explosion.CreateExplosion(Vector3.zero, 4f, 100f);
		Assert.True(near.dead);
		Assert.False(far.dead);
		Assert.True(puppy.lost);
		Assert.Equal(1, heard);
		Assert.Single(Object.FindObjectsOfType<RecycleableAnimation>());

		// The blast came from the left: the crate slides 3 units right; the effect goes back to its pool.
		Frames(30);
		// The crate started at x = 2 and slides the full 3 units, ending at 5.
		Assert.Equal(5f, crate.transform.position.x, 3);
		Assert.Empty(Object.FindObjectsOfType<RecycleableAnimation>());
	}

	[Fact]
	public void CrateSlidesShortOfObstaclesThenDetonatesInASquareAndTrapsKill()
	{
		Explosion.LoadParticle();
		Explosive crate = Crate(Vector3.zero);
		Body<Rigidbody>("wall", new Vector3(-3f, 0f, 0f), 0).gameObject.SetActive(true);
		Frames(1);
		// Hit from the right: the slide left stops whole units short of the wall, 2.5 away.
		Explosion.CreateExplosion(new Vector3(3f, 0f, 0f), 3.5f, 10f);
		Frames(30);
		Assert.Equal(-2f, crate.transform.position.x, 3);

		Zombie inSquare = SpawnZombie(-0.5f, -2.5f);
		Zombie outsideSquare = SpawnZombie(-5f, -3f);
		DestructibleBox powerup = Body<DestructibleBox>("box", new Vector3(-3.5f, 1f, 0f), 0);
		powerup.powerup = true;
		powerup.gameObject.SetActive(true);
		// A powerup box that has been hit still exists a frame later.
		powerup.Hit(false);
		Frames(1);
		Assert.True(powerup);

		// This blast reaches the crate at (-2, 0), which detonates over its area of 2: the zombie
		// at (-0.5, -2.5) falls inside that square and the one at (-5, -3) does not.
		Explosion.CreateExplosion(new Vector3(-2f, 2f, 0f), 1.6f, 10f);
		Assert.True(inSquare.dead);
		Assert.False(outsideSquare.dead);
		Assert.True(crate.flash.activeSelf);
		Frames(6);
		// Destroyed Unity objects compare as false, so both the crate and the box are gone.
		Assert.False(crate);
		Assert.False(powerup);

		ZombieTrap trap = Body<ZombieTrap>("trap", new Vector3(-5f, -2f, 0f), 0);
		trap.gameObject.SetActive(true);
		Frames(1);
		// The trap placed next to the zombie kills it a frame after it is activated.
		Assert.True(outsideSquare.dead);
	}
}
