using System.Linq;
using UnityEngine;
using Xunit;

public class J26_FiringPointTests : GameTest
{
	static void Box(float x, float y, float w, float h)
	{
		BoxCollider b = new GameObject("box").AddComponent<BoxCollider>();
		b.transform.position = new Vector3(x, y, 0f);
		b.size = new Vector3(w, h, 10f);
	}

	[Fact]
	public void J26_CellsReachedDirectlyWeighOneAndAfterABounceHalf()
	{
		// The default level grid is 55 by 20 cells of 2 units: 110 by 40, walled in.
		LevelBaseSettings s = LevelBaseSettings.LoadSettings("Default");
		Box(0f, -21f, 120f, 2f);
		Box(0f, 21f, 120f, 2f);
		Box(-56f, 0f, 2f, 44f);
		Box(56f, 0f, 2f, 44f);
		int index = GridUtils.PointToIndex(55, 20, new GridPoint(27, 2));

		FiringPoint direct = new FiringPoint(s, 1, index);
		FiringPoint bounced = new FiringPoint(s, 2, index);

		Assert.Equal(1f, direct.leastBounceWeights[index]);
		Assert.Equal(1f, direct.leastBounceWeights[GridUtils.PointToIndex(55, 20, new GridPoint(27, 19))]);
		Assert.Equal(1f, direct.mostShotsWeights.Max());
		Assert.Equal(1f, bounced.mostShotsWeights.Max());

		// Shots go from straight up to straight down on the right, so the left half is reached
		// only after a bounce.
		for (int i = 0; i < direct.leastBounceWeights.Length; i++)
		{
			float d = direct.leastBounceWeights[i];
			float b = bounced.leastBounceWeights[i];
			Assert.Contains(d, new[] { 0f, 1f });
			Assert.Equal(d == 1f ? 1f : b, b);
			Assert.Contains(b, new[] { 0f, 0.5f, 1f });
			if (i % 55 < 27)
			{
				Assert.Equal(0f, d);
			}
		}
		Assert.Contains(0.5f, Enumerable.Range(0, 55 * 20).Where(i => i % 55 < 27).Select(i => bounced.leastBounceWeights[i]));
	}
}
