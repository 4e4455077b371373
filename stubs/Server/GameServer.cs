// Stands in for the game's PHP rank server (the .php files under DataManager.SERVER_URL): a small
// HTTP server on 127.0.0.1:<port> with its own in-memory table of players, answering each path the
// game calls from the form fields it sends with the JSON fields it reads. A path matches on its
// file name, whatever directory is in front of it. Every reply carries "error":
//   0  success;
//   1  a form field is missing or malformed (callers only log it);
//   2  nothing to answer with: show_recommend_rank.php / show_rank.php with no player in range
//      (OnlineEnter then clears that list and goes on), user_rank_update.php for an unknown uid.
// A new record scores 0: MyRankInfo prints a score of 0 as a case of its own and RankInfo prints
// zero and below as "0", so new players start at 0 and losses may take them below it.
// A new record's team is "0000" three times (character 0 = an empty slot, level 0) until its
// first user_rank_update.php sends the real one. Ranks are 1..N by score descending, ties by the
// earlier record (pid); the client shows tied scores under the first rank of the tie itself.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace Server
{
	public class GameServer
	{
		public const int InitialScore = 0;
		/// <summary>show_recommend_rank.php lists the players this many ranks above and below myorder:
		/// ResultPanel's rank-point table pays for opponents up to 30 and more ranks above.</summary>
		public const int RecommendRange = 30;

		private class Player
		{
			public int Pid;
			public string Account, UserID;
			public string[] Chars = { "0000", "0000", "0000" };
			public int Score = InitialScore;
		}

		private readonly List<Player> _players = new List<Player>();
		private readonly object _lock = new object();
		private int _nextPid = 1;
		private HttpListener _listener;
		private Thread _thread;

		/// <summary>The port it listens on; a server made with port 0 takes a free one on Start.</summary>
		public int Port { get; private set; }

		public GameServer(int port)
		{
			Port = port;
		}

		public void Start()
		{
			if(Port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			_listener = new HttpListener();
			_listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			_listener.Start();
			_thread = new Thread(Serve) { IsBackground = true, Name = "GameServer:" + Port };
			_thread.Start();
		}

		public void Stop()
		{
			if(_listener == null)
				return;
			_listener.Close();
			_thread.Join(2000);
			_listener = null;
		}

		private void Serve()
		{
			HttpListener listener = _listener;
			while(true)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch(Exception) { return; } // closed by Stop
				try { Handle(ctx); }
				catch(Exception e) { Console.Error.WriteLine("GameServer: " + e); try { ctx.Response.Abort(); } catch(Exception) { } }
			}
		}

		private void Handle(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
			string file = path.Substring(path.LastIndexOf('/') + 1);
			NameValueCollection form = ReadForm(ctx.Request);
			Dictionary<string, object> reply;
			lock(_lock)
				reply = Answer(file, form);
			byte[] body = Encoding.UTF8.GetBytes(reply == null ? "no such page: " + path : JsonSerializer.Serialize(reply));
			ctx.Response.StatusCode = reply == null ? 404 : 200;
			ctx.Response.ContentType = reply == null ? "text/plain; charset=utf-8" : "application/json; charset=utf-8";
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}

		private Dictionary<string, object> Answer(string file, NameValueCollection form)
		{
			switch(file)
			{
			case "user_myOrder.php":
			{
				string account = form["account"];
				if(string.IsNullOrEmpty(account)) return Error(1);
				Player p = Find(account);
				// An account with no record yet (its user_rankInfo.php comes next) gets the rank a new
				// record would take.
				int rank = p != null ? Ranked().IndexOf(p) + 1 : 1 + _players.Count(q => q.Score >= InitialScore);
				return Ok("rank", rank);
			}
			case "user_rankInfo.php":
			{
				string account = form["account"], userID = form["userID"];
				if(string.IsNullOrEmpty(account)) return Error(1);
				Player p = Find(account);
				if(p == null)
					_players.Add(p = new Player { Pid = _nextPid++, Account = account, UserID = userID ?? "" });
				else if(!string.IsNullOrEmpty(userID))
					p.UserID = userID;
				return Row(p, Ranked().IndexOf(p) + 1, Ok());
			}
			case "show_recommend_rank.php":
			{
				int myorder;
				if(!int.TryParse(form["myorder"], out myorder)) return Error(1);
				List<Player> ranked = Ranked();
				List<object> list = new List<object>();
				for(int i = 0; i < ranked.Count; i++)
					if(Math.Abs(i + 1 - myorder) <= RecommendRange)
						list.Add(Row(ranked[i], i + 1, new Dictionary<string, object>()));
				return list.Count == 0 ? Error(2) : Ok("rankList", list);
			}
			case "show_rank.php":
			{
				List<Player> ranked = Ranked();
				if(ranked.Count == 0) return Error(2);
				return Ok("rankList", ranked.Select((p, i) => (object)Row(p, i + 1, new Dictionary<string, object>())).ToList());
			}
			case "user_totalrank.php":
				return Ok("totalRank", _players.Count);
			case "user_rank_update.php":
			{
				int uid, point;
				string[] chars = { form["char_0"], form["char_1"], form["char_2"] };
				if(!int.TryParse(form["uid"], out uid) || !int.TryParse(form["point"], out point)
					|| chars.Any(c => c == null || !Regex.IsMatch(c, "^[0-9]{4}$")))
					return Error(1);
				Player p = _players.FirstOrDefault(q => q.Pid == uid);
				if(p == null) return Error(2);
				p.Chars = chars;
				p.Score += point;
				return Ok("score", p.Score);
			}
			case "delete_user_info.php":
			{
				string account = form["account"];
				if(string.IsNullOrEmpty(account)) return Error(1);
				// Success whether or not there was a record: a player who never opened the ranking
				// has none, and DataManager only wipes the local data on 0.
				_players.RemoveAll(q => q.Account == account);
				return Ok();
			}
			default:
				return null;
			}
		}

		private Player Find(string account)
		{
			return _players.FirstOrDefault(q => q.Account == account);
		}

		private List<Player> Ranked()
		{
			return _players.OrderByDescending(q => q.Score).ThenBy(q => q.Pid).ToList();
		}

		private static Dictionary<string, object> Row(Player p, int rank, Dictionary<string, object> into)
		{
			into["pid"] = p.Pid;
			into["rank"] = rank;
			into["account"] = p.Account;
			into["userID"] = p.UserID;
			for(int i = 0; i < 3; i++)
				into["char_" + i] = p.Chars[i];
			into["score"] = p.Score;
			return into;
		}

		private static Dictionary<string, object> Ok(string key = null, object value = null)
		{
			Dictionary<string, object> d = new Dictionary<string, object> { { "error", 0 } };
			if(key != null) d[key] = value;
			return d;
		}

		private static Dictionary<string, object> Error(int code)
		{
			return new Dictionary<string, object> { { "error", code } };
		}

		/// <summary>The body's url-encoded fields, as WWW posts a WWWForm.</summary>
		private static NameValueCollection ReadForm(HttpListenerRequest req)
		{
			using(StreamReader reader = new StreamReader(req.InputStream, Encoding.UTF8))
				return HttpUtility.ParseQueryString(reader.ReadToEnd());
		}
	}
}
