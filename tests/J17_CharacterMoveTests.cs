using UnityEngine;
using Xunit;

public class J17_CharacterMoveTests : GameTest
{
	// The character's run clips are assets outside the scripts: a run that moves 4 units a second.
	class RunSegment : AnimationSegment
	{
		public override float length { get { return 0.5f; } }
		public override float fallLength { get { return 0f; } }
		public override float distance { get { return 2f; } }
		public override Vector3 endPosition { get { return new Vector3(2f, 0f, 0f); } }
		public override Vector3 UpdateAnimation(Animation anim, float time, float weight) { return new Vector3(4f * time, 0f, 0f); }
		public override void SetFirstFrameWeight(Animation anim, float weight) { }
		public override void SetLastFrameWeight(Animation anim, float weight) { }
		public override void SetFrameWeight(Animation anim, float time, float weight) { }
		public override void FinishUpdateAnimation(Animation anim) { }
		public override float GetTimeToDistance(float d) { return d / 4f; }
		public override Vector3 PositionAtDistance(float d) { return new Vector3(d, 0f, 0f); }
		public override float FallLengthAtTime(float time) { return 0f; }
		public override float GetDepth(float time) { return 0f; }
		public override bool CheckEvent(float previousTime, float currentTime) { return false; }
		public override void SampleData(Animation anim, Transform leftFoot, Transform rightFoot, float increment) { }
	}

	static SelectedPlayerPathMovePoint Point(PlayerPointType type, float x, float y)
	{
		return new SelectedPlayerPathMovePoint { type = type, position = new Vector3(x, y, 0f) };
	}

	static CharacterMover Mover()
	{
		GameObject go = new GameObject("player");
		Animation anim = go.AddComponent<Animation>();
		anim.clips = new[] {
			new AnimationClip { name = "Falcon Punch", length = 0.4f }, new AnimationClip { name = "Uppercut", length = 0.4f },
			new AnimationClip { name = "Idle", length = 1f }, new AnimationClip { name = "Stop", length = 0.3f }
		};
		CharacterMover m = go.AddComponent<CharacterMover>();
		m.anim = anim;
		AnimationSegmentStatic stop = new AnimationSegmentStatic { animationName = "Stop" };
		stop.Sample(anim, null, null, 0f);
		AnimationSegment[] none = new AnimationSegment[0];
		m.runToStop = new CharacterMoveset { intros = none, exits = new AnimationSegment[] { stop }, loop = new RunSegment() };
		m.poleSlide = new CharacterMoveset { intros = none, exits = none, loop = stop };
		Frames(1);
		return m;
	}

	static float RunUntilDone(ref bool done)
	{
		float start = Time.time;
		for (int i = 0; i < 300 && !done; i++)
		{
			Frames(1);
		}
		return Time.time - start;
	}

	[Fact]
	public void J17_RunLandsOnTargetInTheComputedTimeAndPunchesTheZombieOnTheWay()
	{
		CharacterMover mover = Mover();
		Zombie zombie = (Zombie)Object.Instantiate(Resources.Load<Zombie>("Zombies/Zombie"), new Vector3(5f, 0.5f, 0f), Quaternion.identity);
		bool done = false;
		// 8 units: four run cycles of 0.5 s and the 0.3 s stop, played 1.5 times as fast.
		float time = mover.Move(new[] { Point(PlayerPointType.RUN, 0f, 1f), Point(PlayerPointType.STOP, 8f, 1f) }, () => done = true, null);
		Assert.Equal(2.3f / 1.5f, time, 3);
		Frames(10);
		Assert.Equal(PlayerPointType.RUN, mover.currentPointType);
		Assert.True(mover.transform.position.x > 0f);

		Assert.InRange(RunUntilDone(ref done) + 10f / 30f, time, time + 0.15f);
		Assert.Equal(new Vector3(8f, 0f, 0f), mover.transform.position);
		Assert.True(zombie.dead);
	}

	[Fact]
	public void SlidesPlayTheirSoundByLengthAndReverseGoesBackToTheStart()
	{
		CharacterMover mover = Mover();
		mover.character = Object.Instantiate(Resources.Load<Character>("Gameplay/Character"));
		SelectedPlayerPathMovePoint[] slide = { Point(PlayerPointType.SLIDE, 0f, 10f), Point(PlayerPointType.STOP, 0f, 1f) };
		bool done = false;
		// A 9 unit drop takes as long as a free fall: sqrt(9 / 4.905) = 1.355 s, over 1 s, so the long sound.
		Assert.Equal(1.355f / 1.5f, mover.Move(slide, () => done = true, null), 2);
		RunUntilDone(ref done);
		Assert.Equal(Vector3.zero, mover.transform.position);
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying && s.clip.name == "player_slide_long");

		done = false;
		Assert.Equal(1.355f / 1.5f, mover.Move(slide, () => done = true, null, true), 2);
		RunUntilDone(ref done);
		Assert.True(done);
		Assert.Equal(new Vector3(0f, 9f, 0f), mover.transform.position);
	}
}
