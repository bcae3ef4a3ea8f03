// Stand-in for the engine's WWW download: the framework's HTTP client; with no network it ends with an error and no text.
using System;
using System.Net.Http;

namespace UnityEngine
{
	/// <summary>
	/// Starts the download at once; as a yielded value it waits until isDone.
	/// </summary>
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();

		volatile bool done;
		public bool isDone { get { return done; } }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text { get; private set; } = "";
		public string error { get; private set; }

		public WWW(string url)
		{
			client.GetByteArrayAsync(url).ContinueWith(t =>
			{
				if (t.IsCompletedSuccessfully)
				{
					bytes = t.Result;
					text = System.Text.Encoding.UTF8.GetString(bytes);
				}
				else
				{
					error = t.Exception != null ? t.Exception.GetBaseException().Message : "canceled";
				}
				done = true;
			});
		}

		public override bool keepWaiting { get { return !done; } }
	}
}
