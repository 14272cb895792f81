/*
 * Checks flames. After LoadAssets, CreateBoxFlame and CreateCapsuleFlame attach a flame to a
 * parent at an offset for a duration. activeFlames counts only timed flames, and an expired flame
 * is deactivated and later handed out again. A negative duration gives an endless flame that
 * spares its parent and ends with it; fire nodes and flame triggers also start flames.
 */
using UnityEngine;
using Xunit;

public class J21_FlameTests : GameTest
{
	static LevelGoalItemPuppy Puppy(float x, float y)
	{
		return (LevelGoalItemPuppy)Object.Instantiate(Resources.Load<LevelGoalItemPuppy>("Goals/Puppy_Item"), new Vector3(x, y, 0f), Quaternion.identity);
	}

	[Fact]
	public void J21_FlameFollowsItsParentForItsDurationSetsOffWhatItTouchesAndIsRecycled()
	{
		Flame.LoadAssets();
		Transform carrier = new GameObject("carrier").transform;
		LevelGoalItemPuppy puppy = Puppy(5f, 0f);

		FlameBox f = Flame.CreateBoxFlame(carrier, new Vector3(0f, 1f, 0f), Vector3.one, 1f);
		Assert.Equal(1, Flame.activeFlames);
		carrier.position = new Vector3(5f, -1f, 0f);
		Frames(1);
		// The flame follows its carrier at its offset: (5, -1) + (0, 1) = (5, 0).
		Assert.Equal(5f, f.transform.position.x, 3);
		Assert.Equal(0f, f.transform.position.y, 3);
		Frames(1);
		Assert.True(puppy.lost);

		Frames(30);
		Assert.Equal(0, Flame.activeFlames);
		Assert.False(f.gameObject.activeSelf);
		// The next flame requested is the recycled object.
		Assert.Same(f, Flame.CreateBoxFlame(carrier, Vector3.zero, Vector3.one, 1f));
	}

	[Fact]
	public void EndlessFlamesAreNotCountedSpareTheirParentEndWithItAndNodesIgniteOnce()
	{
		Flame.LoadAssets();
		LevelGoalItemPuppy parent = Puppy(0f, 0f);
		// A duration of -1 makes the flame endless, and it is left out of the count.
		FlameCapsule endless = Flame.CreateCapsuleFlame(parent.transform, Vector3.zero, 0.5f, 1f, -1f);
		Assert.Equal(0, Flame.activeFlames);
		Frames(2);
		Assert.False(parent.lost);
		Object.Destroy(parent.gameObject);
		Frames(2);
		Assert.False(endless.gameObject.activeSelf);

		GameObject hay = new GameObject("hay");
		hay.AddComponent<BoxCollider>();
		FireActivationNode node = hay.AddComponent<FireActivationNode>();
		node.duration = 5f;
		Zombie zombie = (Zombie)Object.Instantiate(Resources.Load<Zombie>("Zombies/Zombie"), new Vector3(0.5f, -1.5f, 0f), Quaternion.identity);
		// The collision marks the hay's node, and Activate then starts its 5 second flame, which
		// is counted.
		Flame.OnFlameCollision(Vector3.zero, hay.GetComponent<Collider>());
		node.Activate();
		Assert.Equal(1, Flame.activeFlames);
		// The hay's flame reaches the zombie next to it.
		Frames(2);
		Assert.True(zombie.dead);

		GameObject trigger = new GameObject("trigger");
		trigger.transform.position = new Vector3(20f, 0f, 0f);
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		trigger.AddComponent<FlameTrigger>();
		LevelGoalItemPuppy passing = Puppy(0f, 10f);
		// Moving the puppy into the trigger is enough for it to be set alight.
		passing.transform.position = trigger.transform.position;
		Frames(1);
		Assert.True(passing.lost);
	}
}
