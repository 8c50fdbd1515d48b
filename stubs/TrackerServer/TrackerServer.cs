// Stand-in for the tracker server that receives the minigame statistics: the address that the
// promotion server hands out as "statistics-url", which GameStaticSender calls with the finished
// and cancelled games in its query. A small HTTP server on 127.0.0.1 that answers every GET with
// "OK" and keeps each request's path and decoded query, in the order they came; the host starts
// and stops it and reads what it received.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class TrackerServer : IDisposable
{
	readonly TcpListener m_Listener;
	readonly Thread m_Thread;
	readonly List<string> m_Received = new List<string>();

	TrackerServer(int port)
	{
		m_Listener = new TcpListener(IPAddress.Loopback, port);
		m_Listener.Start();
		m_Thread = new Thread(Serve);
		m_Thread.IsBackground = true;
		m_Thread.Start();
	}

	/// <summary>
	/// Listens on the port given, or on a free one for 0.
	/// </summary>
	public static TrackerServer Start(int port)
	{
		return new TrackerServer(port);
	}

	/// <summary>
	/// Its address, ending in a slash.
	/// </summary>
	public string url
	{
		get { return "http://127.0.0.1:" + ((IPEndPoint)m_Listener.LocalEndpoint).Port + "/"; }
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

	public void Stop()
	{
		m_Listener.Stop();
		m_Thread.Join();
	}

	public void Dispose()
	{
		Stop();
	}

	void Serve()
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = m_Listener.AcceptTcpClient();
			}
			catch (SocketException)
			{
				return;
			}
			catch (ObjectDisposedException)
			{
				return;
			}
			using (client)
			{
				try
				{
					Answer(client.GetStream());
				}
				catch (IOException)
				{
				}
			}
		}
	}

	/// <summary>
	/// Reads one request, keeps it, and answers; the connection closes after it.
	/// </summary>
	void Answer(NetworkStream stream)
	{
		StreamReader reader = new StreamReader(stream, Encoding.ASCII);
		string[] requestLine = (reader.ReadLine() ?? string.Empty).Split(' ');
		while (!string.IsNullOrEmpty(reader.ReadLine()))
		{
		}
		int status = 405;
		byte[] body = new byte[0];
		if (requestLine[0] == "GET" && requestLine.Length > 1)
		{
			lock (m_Received)
			{
				m_Received.Add(Uri.UnescapeDataString(requestLine[1]));
			}
			status = 200;
			body = Encoding.ASCII.GetBytes("OK");
		}
		string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Method Not Allowed") + "\r\n"
			+ "Content-Type: text/plain\r\n"
			+ "Content-Length: " + body.Length + "\r\n"
			+ "Connection: close\r\n\r\n";
		byte[] headBytes = Encoding.ASCII.GetBytes(head);
		stream.Write(headBytes, 0, headBytes.Length);
		stream.Write(body, 0, body.Length);
	}
}
