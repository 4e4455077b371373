using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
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

	/// <summary>A player past the tutorials with today's attendance taken; setUp changes the saved profile before the restart.</summary>
	protected static Host Veteran(Action<MyData> setUp = null)
	{
		NewPlayer();
		MyData data = DataManager.Instance.myData;
		data.tutoCnt = DataManager.Instance.secondTuto + 1;
		data.attendtimer = (int)DataManager.Instance.CalculateTime();
		if(setUp != null) setUp(data);
		DataManager.Instance.DataSave();
		return Restart();
	}

	/// <summary>A veteran with Rex, the first card, in the first slot.</summary>
	protected static Host Racer(Action<MyData> setUp = null)
	{
		return Veteran(d => { d.invenDataList[0].equip = 1; if(setUp != null) setUp(d); });
	}

	protected static Host Restart()
	{
		Engine.Reset();
		Host host = Start();
		host.Wait(1f);
		return host;
	}

	protected static string Text(int row) { return DataManager.Instance.GetTextData(row); }

	protected static string CardName(int id) { return DataManager.Instance.characterLevelData(id).list[0].charName; }

	static readonly HttpClient Http = new HttpClient();

	/// <summary>A request to the game server stand-in, as a game sends it.</summary>
	protected static string Post(Server.GameServer server, string page, Dictionary<string, string> form = null)
	{
		return Http.PostAsync("http://127.0.0.1:" + server.Port + "/Hexagame/" + page, new FormUrlEncodedContent(form ?? new Dictionary<string, string>())).Result.Content.ReadAsStringAsync().Result;
	}

	/// <summary>Another player, as their own game makes them: a record, then a race result that sets their team and score.</summary>
	protected static void Rival(Server.GameServer server, string account, int score, string team = "0305")
	{
		string info = Post(server, "user_rankInfo.php", new Dictionary<string, string> { { "account", account }, { "userID", account } });
		string pid = JsonDocument.Parse(info).RootElement.GetProperty("pid").GetInt32().ToString();
		Post(server, "user_rank_update.php", new Dictionary<string, string> { { "uid", pid }, { "char_0", team }, { "char_1", "0000" }, { "char_2", "0000" }, { "point", score.ToString() } });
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
