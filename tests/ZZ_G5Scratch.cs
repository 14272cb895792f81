using Xunit;
public class ZZ_G5Scratch : GameTest
{
	[Fact]
	public void Scratch()
	{
		System.Console.WriteLine("dir " + (_TEMP_Progress.levelsDirectory == null) + " prog " + (_TEMP_Progress.progress == null));
	}
}
