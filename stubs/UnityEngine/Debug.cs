// Stand-in for UnityEngine.Debug: Log and LogWarning write the message to standard output.
// Does not: stack traces, log levels, the console window, context objects.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}
	}
}
