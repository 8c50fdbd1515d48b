// Stand-in for the tracker server that receives the minigame statistics: the address that the
// promotion server hands out as "statistics-url", which GameStaticSender calls with the finished
// and cancelled games in its query. A small HTTP server on 127.0.0.1 that answers every GET with
// "OK" and keeps each request's path and decoded query, in the order they came; the host starts
// and stops it and reads what it received.
using System;
using System.Collections.Generic;
using System.Text;

public sealed class TrackerServer : LoopbackServer
{
	/// <summary>
	/// The port that the start gives it.
	/// </summary>
	public const int DefaultPort = 18081;

	readonly List<string> m_Received = new List<string>();

	TrackerServer(int port) : base(port)
	{
	}

	/// <summary>
	/// Listens on the port given, or on a free one for 0.
	/// </summary>
	public static TrackerServer Start(int port)
	{
		return new TrackerServer(port);
	}

	/// <summary>
	/// The requests so far: each one's path and its query, decoded.
	/// </summary>
	public string[] received
	{
		get
		{
			lock (m_Received)
			{
				return m_Received.ToArray();
			}
		}
	}

	protected override byte[] Answer(string target, out int status, out string type)
	{
		lock (m_Received)
		{
			m_Received.Add(Uri.UnescapeDataString(target));
		}
		status = 200;
		type = "text/plain";
		return Encoding.ASCII.GetBytes("OK");
	}
}
