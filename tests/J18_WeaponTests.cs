/*
 * Checks a character weapon rig that is assembled by hand. Character builds an inactive object
 * holding an Animator with idle and recoil clips and a weapon carrying a right-hand IK anchor, a
 * 0.5 muzzle offset, a reload animation, a muzzle flash, a fire sound and a pooled shell, then
 * activates it and waits a frame. Aim places the weapon and eases the IK weight in, and Relax
 * eases it back out. Fire plays recoil, reload and sound at once, and shows the flash and ejects a
 * shell a few frames later.
 */
using UnityEngine;
using Xunit;

public class J18_WeaponTests : GameTest
{
	static Transform Child(string name, Transform parent)
	{
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		return t;
	}

	static CharacterAnimationWeapon Character()
	{
		GameObject go = new GameObject("character");
		// Kept inactive while it is built, so the components' Awake and OnEnable only run once
		// every field is set.
		go.SetActive(false);
		Animator animator = go.AddComponent<Animator>();
		animator.clips = new[] { new AnimationClip { name = "Idle", length = 1f }, new AnimationClip { name = "Shooting Recoil", length = 0.3f } };
		Transform w = Child("weapon", go.transform);
		CharacterWeapon weapon = w.gameObject.AddComponent<CharacterWeapon>();
		weapon.animator = animator;
		// An anchor links the weapon's grip with the character's hand joint, at full weight.
		weapon.anchors = new[] { new WeaponAnchor { goal = AvatarIKGoal.RightHand, weightValue = 1f, joint = Child("hand", go.transform), anchor = Child("grip", w) } };
		weapon.muzzleOffset = 0.5f;
		weapon.anim = w.gameObject.AddComponent<Animation>();
		weapon.anim.clips = new[] { new AnimationClip { name = "reload", length = 0.5f } };
		weapon.muzzleFlash = Child("flash", w).gameObject.AddComponent<Animator>();
		weapon.sounds = new SoundCollection { clips = new[] { new AudioClip { name = "bullet_fire", length = 0.2f } } };
		weapon.shellPosition = Child("ejector", w);
		GameObject shell = new GameObject("shell");
		shell.SetActive(false);
		shell.AddComponent<Rigidbody>().useGravity = false;
		weapon.shell = shell.AddComponent<RecycleableObject>();
		weapon.shellEjectionTime = 0.1f;
		weapon.shellEjectionVelocity = 3f;
		CharacterAnimationWeapon c = go.AddComponent<CharacterAnimationWeapon>();
		c.animator = animator;
		c.weapon = weapon;
		// A flat curve at 1 with a maximum of 2 keeps the weapon a constant 2 units from the aim
		// origin.
		c.weaponDistanceCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
		c.maxWeaponDistance = 2f;
		go.SetActive(true);
		Frames(1);
		return c;
	}

	static RecycleableObject[] Shells()
	{
		return Object.FindObjectsOfType<RecycleableObject>();
	}

	[Fact]
	public void J18_AimPosesAndEasesIkThenFirePlaysRecoilFlashSoundAndEjectsAPooledShell()
	{
		CharacterAnimationWeapon c = Character();
		CharacterWeapon weapon = c.weapon;
		Frames(6);
		// Without aiming, the IK weight stays at zero.
		Assert.Equal(0f, weapon.ikWeight);

		// Aim returns 2.5, the weapon distance 2 plus the muzzle offset 0.5, and places the weapon
		// 2 units along the direction from (0, 1, 0).
		Assert.Equal(2.5f, c.Aim(new Vector3(0f, 1f, 0f), Vector3.right, new Vector3(10f, 1f, 0f)), 3);
		Assert.Equal(new Vector3(2f, 1f, 0f), weapon.transform.localPosition);
		Assert.False(c.looking);
		// 5 per second toward full: a tenth of a second gives half.
		Frames(3);
		Assert.Equal(0.5f, weapon.ikWeight, 3);
		Frames(4);
		// Looking only turns true once the weight reaches full.
		Assert.True(c.looking);
		Assert.Equal(1f, c.animator.GetIKPositionWeight(AvatarIKGoal.RightHand), 3);

		Assert.Equal(0f, c.Fire(Vector3.right));
		Assert.True(weapon.anim.IsPlaying("reload"));
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "bullet_fire");
		Frames(1);
		Assert.True(c.animator.GetCurrentAnimatorStateInfo(0).IsName("Shooting Recoil"));
		// The flash is not on in the frame after firing; it appears three frames later and is
		// hidden again ten frames after that.
		Assert.False(weapon.muzzleFlash.gameObject.activeSelf);
		Frames(3);
		Assert.True(weapon.muzzleFlash.gameObject.activeSelf);
		// Exactly one shell exists, moving at -3 along x, which matches the ejection speed, and
		// placed 3 units behind the ejector in z.
		RecycleableObject shell = Assert.Single(Shells());
		Assert.Equal(weapon.shellPosition.position.z - 3f, shell.transform.position.z, 3);
		Assert.Equal(-3f, shell.GetComponent<Rigidbody>().velocity.x, 3);
		Frames(10);
		Assert.False(weapon.muzzleFlash.gameObject.activeSelf);

		// After 20 seconds the shell goes back to the pool and is handed out again.
		Frames(40, 0.5f);
		Assert.Empty(Shells());
		c.Fire(Vector3.right);
		Frames(4);
		// The shell handed out is the same object as before, so it came back from the pool rather
		// than being created anew.
		Assert.Same(shell, Assert.Single(Shells()));
	}

	[Fact]
	public void PoolGrowsUnderRapidFireRelaxEasesOffAndDestroyingTheWeaponClearsIt()
	{
		CharacterAnimationWeapon c = Character();
		// Six shots a frame apart, with none returned yet, make the pool grow to six shells.
		for (int i = 0; i < 6; i++)
		{
			c.Fire(Vector3.right);
			Frames(1);
		}
		Frames(3);
		Assert.Equal(6, Shells().Length);

		c.Aim(Vector3.zero, Vector3.up, new Vector3(0f, 10f, 0f));
		Frames(10);
		c.Relax();
		Frames(3);
		// Relaxing eases the weight down at the same rate as aiming: half after three frames, zero
		// by ten more.
		Assert.Equal(0.5f, c.weapon.ikWeight, 3);
		Frames(10);
		Assert.Equal(0f, c.weapon.ikWeight);

		Object.Destroy(c.weapon.gameObject);
		Frames(1);
		// Destroying the weapon also removes the shells it pooled.
		Assert.Empty(Shells());
	}

	[Fact]
	public void EqualAnchorWeightsBlendHalfWayAndZeroWeightsKeepTheFirstAnchor()
	{
		CharacterAnimationWeapon c = Character();
		CharacterWeapon weapon = c.weapon;
		WeaponAnchor second = new WeaponAnchor { goal = AvatarIKGoal.LeftHand, weightValue = 1f, joint = Child("left hand", c.transform), anchor = Child("fore grip", weapon.transform) };
		// Added after setup, so this anchor is initialized by hand.
		second.Initialize(c.animator, weapon.transform);
		second.joint.position = new Vector3(4f, 0f, 0f);
		weapon.anchors = new[] { weapon.anchors[0], second };
		Frames(8);
		// With equal weights, the weapon sits midway between the hand at the origin and the left
		// hand at x = 4.
		Assert.Equal(new Vector3(2f, 0f, 0f), weapon.transform.position);

		weapon.anchors[0].weightValue = 0f;
		second.weightValue = 0f;
		Frames(1);
		// When all weights are zero, the first anchor alone sets the position.
		Assert.Equal(Vector3.zero, weapon.transform.position);
	}
}
