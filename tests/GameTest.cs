using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine and an empty data folder, frames on demand, and a restart
/// that keeps only what the game saved.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath;

	protected GameTest()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
		Restart();
	}

	/// <summary>Runs n frames of dt seconds each.</summary>
	protected static void Frames(int n, float dt = 1f / 30f)
	{
		for (int i = 0; i < n; i++)
		{
			EngineHost.Step(dt);
		}
	}

	/// <summary>As if the program quit and started again: no objects, game statics as at start.</summary>
	protected static void Restart()
	{
		EngineHost.Reset();
		Type[] types = Array.FindAll(typeof(EnergySystem).Assembly.GetTypes(), t => !t.ContainsGenericParameters);
		foreach (Type t in types)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsLiteral && !f.IsInitOnly)
				{
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
			}
		}
		// Initializers run once every static is cleared, so none reads another's old state.
		foreach (Type t in types)
		{
			if (t.TypeInitializer != null)
			{
				// Invoke through reflection does not run an initializer twice; a direct call does.
				unsafe { ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
			}
		}
	}

	public void Dispose()
	{
		EngineHost.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
