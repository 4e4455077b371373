using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays with fresh PlayerPrefs in a folder of its own.</summary>
public abstract class Play : IDisposable
{
	readonly string _prefs = Path.Combine(Path.GetTempPath(), "hexa-" + Guid.NewGuid().ToString("N"));

	protected Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", _prefs);
		Engine.Reset();
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		Directory.Delete(_prefs, true);
	}
}
