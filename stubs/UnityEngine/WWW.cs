// Stand-in for UnityEngine.WWW and WWWForm: a real HTTP request (a form is POSTed, a bare URL is
// a GET). The URL's host goes through the setting WWW_HOSTS ("host=host:port[,...]"), so the
// server address written in the code is never called: a host it doesn't name, other than this
// machine, is not called at all.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : IDisposable
	{
		static HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		Task _task;
		public string url { get; private set; }
		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return _task.IsCompleted; } }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			_task = Send(Route(url), form);
		}

		static string Route(string url)
		{
			Uri uri = new Uri(url);
			string hosts = Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "";
			foreach(string pair in hosts.Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = pair.Split('=');
				if(kv.Length == 2 && (kv[0] == uri.Host || kv[0] == uri.Authority))
					return uri.Scheme + "://" + kv[1] + uri.PathAndQuery;
			}
			return uri.IsLoopback ? url : null;
		}

		async Task Send(string url, WWWForm form)
		{
			try
			{
				if(url == null) throw new HttpRequestException("Cannot connect to destination host (not in WWW_HOSTS)");
				HttpResponseMessage reply = form == null ? await _client.GetAsync(url)
					: await _client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				text = await reply.Content.ReadAsStringAsync();
				if(!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
			}
			catch(Exception e)
			{
				text = "";
				error = e.Message;
			}
		}

		// A coroutine waiting on the request resumes once it is answered (or has failed).
		internal void Wait() { _task.Wait(); }

		public void Dispose() { }
	}
}
