// The HTTP plumbing that the stand-ins of the maker's servers share (stubs/PromotionServer,
// stubs/TrackerServer): a listener on 127.0.0.1 whose thread reads one GET request per connection,
// hands its target to the stand-in, and writes the answer back.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public abstract class LoopbackServer : IDisposable
{
	readonly TcpListener m_Listener;
	readonly Thread m_Thread;

	/// <summary>
	/// Listens on the port given, or on a free one for 0.
	/// </summary>
	protected LoopbackServer(int port)
	{
		m_Listener = new TcpListener(IPAddress.Loopback, port);
		m_Listener.Start();
		m_Thread = new Thread(Serve);
		m_Thread.IsBackground = true;
		m_Thread.Start();
	}

	public int port { get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }

	public void Stop()
	{
		m_Listener.Stop();
		m_Thread.Join();
	}

	public void Dispose()
	{
		Stop();
	}

	/// <summary>
	/// The answer to a GET of the target (path and query): its body, status and content type.
	/// </summary>
	protected abstract byte[] Answer(string target, out int status, out string type);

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
			catch (InvalidOperationException)
			{
				return;
			}
			using (client)
			{
				try
				{
					Reply(client.GetStream());
				}
				catch (IOException)
				{
				}
			}
		}
	}

	void Reply(NetworkStream stream)
	{
		StreamReader reader = new StreamReader(stream, Encoding.ASCII);
		string[] requestLine = (reader.ReadLine() ?? string.Empty).Split(' ');
		while (!string.IsNullOrEmpty(reader.ReadLine()))
		{
		}
		int status = 405;
		string type = "text/plain";
		byte[] body = new byte[0];
		if (requestLine[0] == "GET" && requestLine.Length > 1)
		{
			body = Answer(requestLine[1], out status, out type);
		}
		string head = "HTTP/1.1 " + status + " " + (status == 200 ? "OK" : status == 404 ? "Not Found" : "Method Not Allowed") + "\r\n"
			+ "Content-Type: " + type + "\r\n"
			+ "Content-Length: " + body.Length + "\r\n"
			+ "Connection: close\r\n\r\n";
		byte[] headBytes = Encoding.ASCII.GetBytes(head);
		stream.Write(headBytes, 0, headBytes.Length);
		stream.Write(body, 0, body.Length);
	}
}
