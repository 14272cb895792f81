using System;
using System.Reflection;
using Xunit;
using Xunit.Abstractions;
public class ZZ_G6Scratch : GameTest
{
	ITestOutputHelper o; public ZZ_G6Scratch(ITestOutputHelper h) { o = h; }
	[Fact] public void Dbg()
	{
		var t = typeof(_TEMP_Progress);
		o.WriteLine("ti " + (t.TypeInitializer == null));
		try { t.TypeInitializer.Invoke(null, null); } catch (Exception e) { o.WriteLine("EX " + e); }
		o.WriteLine("p " + (_TEMP_Progress.progress == null));
		o.WriteLine("dir " + (LevelsDirectory.LoadDirectory() == null));
		var f = new ObfuscatedFile("progress"); o.WriteLine("file ok");
		var p = new SZ3LocalProgressData(f); o.WriteLine("prog ok");
	}
}
