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

	/// <summary>A start as the player makes it: the logo, Title, a tap to start, Loading, the menu.</summary>
	protected static Host Start()
	{
		Host host = new Host();
		host.Wait(9f);
		host.Tap("touchToStart");
		host.Wait(4f);
		Assert.Equal("Menu", host.Scene);
		return host;
	}

	/// <summary>A new player's start, past the ID popup.</summary>
	protected static Host NewPlayer(string id = "rex")
	{
		Host host = Start();
		host.Type("inputID", id);
		host.Tap("confirmBtn");
		host.Wait(1f);
		return host;
	}

	protected static MyData Saved
	{
		get { DataManager.Instance.DataLoad(); return DataManager.Instance.myData; }
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		Directory.Delete(_prefs, true);
	}
}
