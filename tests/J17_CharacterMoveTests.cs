using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class J17_CharacterMoveTests : GameTest
{
	static SelectedPlayerPathMovePoint Point(PlayerPointType type, float x, float y)
	{
		return new SelectedPlayerPathMovePoint { type = type, position = new Vector3(x, y, 0f) };
	}

	// The level's character, with the project's movesets.
	static CharacterMover Mover()
	{
		CharacterMover m = Object.Instantiate(LevelItemSettings.settings.defaultCharacter).GetComponent<CharacterMover>();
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
	public void J17_EachMoveRunsEveryFrameAndLandsOnItsTargetInTheComputedTimeAndPunchesTheZombieOnTheWay()
	{
		CharacterMover mover = Mover();
		Zombie zombie = (Zombie)Object.Instantiate(Resources.Load<Zombie>("Zombies/Zombie"), new Vector3(5f, 0.5f, 0f), Quaternion.identity);
		SelectedPlayerPathMovePoint[] path = {
			Point(PlayerPointType.RUN, 0f, 1f), Point(PlayerPointType.CLIMB, 6f, 1f), Point(PlayerPointType.RUN, 6f, 6f),
			Point(PlayerPointType.SLIDE, 10f, 6f), Point(PlayerPointType.RUN, 10f, 2f), Point(PlayerPointType.FALL, 14f, 2f),
			Point(PlayerPointType.STOP, 14f, -2f)
		};
		// Played 1.5 times as fast: runs of 0.5 s cycles over 2 units, ending in the 0.3 s stop over 0.6 or the
		// 0.4 s jump over 1.2; five 0.8 s ladder rungs; drops of 4 as long as a free fall, sqrt(4 / 4.905) s.
		float[] expected = { 5.4f / 4f + 0.3f, 4f, 3.4f / 4f + 0.3f, 0.903f, 2.8f / 4f + 0.4f, 0.903f };
		for (int i = 0; i + 1 < path.Length; i++)
		{
			bool done = false;
			float time = mover.Move(new[] { path[i], path[i + 1] }, () => done = true, null);
			Assert.Equal(expected[i] / 1.5f, time, 2);
			List<Vector3> trail = new List<Vector3> { mover.transform.position };
			float start = Time.time;
			for (int f = 0; f < 300 && !done; f++)
			{
				Frames(1);
				trail.Add(mover.transform.position);
			}
			// Every frame moves the character, but the one whose time runs past the end before it is set on the target.
			for (int k = 1; k < trail.Count - 2; k++)
			{
				Assert.NotEqual(trail[k - 1], trail[k]);
			}
			Assert.InRange(Time.time - start, time, time + 0.15f);
			Assert.Equal(path[i + 1].position - new Vector3(0f, 1f, 0f), mover.transform.position);
		}
		Assert.True(zombie.dead);
	}

	[Fact]
	public void SlidesPlayTheirSoundByLengthAndReverseGoesBackToTheStart()
	{
		CharacterMover mover = Mover();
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

	[Fact]
	public void EndAnchoredLoopAtAnotherSpeedKeepsAnEvenPace()
	{
		// 5.2 units of 2 unit, 0.5 s run cycles: 2.6 cycles played as 3, at 1.5 / 1.3 the speed.
		CharacterMoveset set = new CharacterMoveset { intros = new AnimationSegment[0], exits = new AnimationSegment[0], loop = Resources.Load<AnimationSegment>("Animations/Run"),
			loopAnchor = CharacterMovesetLoopAnchor.END, minimumLoopSpeedScale = 0.5f, maximumLoopSpeedScale = 2f };
		CharacterMove move = set.GetMove(Vector3.zero, new Vector3(5.2f, 0f, 0f), 5.2f, 0f, PlayerPointType.RUN);
		Assert.Equal(2.6f, move.Update(Mover().anim, move.length / 2f, 0f, 1f, null).x, 3);
	}
}
