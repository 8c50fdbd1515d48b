// Stand-in for the game maker's promotion server, the ad service behind the addresses that the
// promotion scripts name (gameserver/Helper.action): a small HTTP server on 127.0.0.1 that
// answers the promotion request with the asking game's (gid) promotion list from its data file
// (promotion.xml, in the XML form that the game's scripts read), giving the asking device its
// uuid, and serves the images that the lists name from its images folder. The host points the game's server addresses at it
// through Host.redirects.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using System.Threading;

public sealed class PromotionServer : IDisposable
{
	/// <summary>
	/// The port that the start gives it.
	/// </summary>
	public const int DefaultPort = 18080;

	static readonly string DataFolder = Path.Combine(AppContext.BaseDirectory, "PromotionServer");

	readonly TcpListener m_Listener;
	readonly Thread m_Thread;

	PromotionServer(int port)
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
	public static PromotionServer Start(int port)
	{
		return new PromotionServer(port);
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
	/// Reads one GET request and writes its answer; the connection closes after it.
	/// </summary>
	static void Answer(NetworkStream stream)
	{
		StreamReader reader = new StreamReader(stream, Encoding.ASCII);
		string[] requestLine = (reader.ReadLine() ?? string.Empty).Split(' ');
		while (!string.IsNullOrEmpty(reader.ReadLine()))
		{
		}
		string target = requestLine.Length > 1 ? requestLine[1] : "/";
		int query = target.IndexOf('?');
		string path = Uri.UnescapeDataString(query < 0 ? target : target.Substring(0, query));
		string parameters = query < 0 ? string.Empty : target.Substring(query + 1);

		int status = 200;
		string type = "application/octet-stream";
		byte[] body;
		string list;
		string image = Path.Combine(DataFolder, "images", Path.GetFileName(path));
		if (requestLine[0] != "GET")
		{
			status = 405;
			body = new byte[0];
		}
		else if (path == "/gameserver/Helper.action" && (list = PromotionList(parameters)) != null)
		{
			type = "text/xml; charset=utf-8";
			body = Encoding.UTF8.GetBytes(list);
		}
		else if (path.StartsWith("/gameserver/images/") && File.Exists(image))
		{
			type = "image/png";
			body = File.ReadAllBytes(image);
		}
		else
		{
			status = 404;
			body = new byte[0];
		}

		string head = "HTTP/1.1 " + status + " " + (status == 200 ? "OK" : status == 404 ? "Not Found" : "Method Not Allowed") + "\r\n"
			+ "Content-Type: " + type + "\r\n"
			+ "Content-Length: " + body.Length + "\r\n"
			+ "Connection: close\r\n\r\n";
		byte[] headBytes = Encoding.ASCII.GetBytes(head);
		stream.Write(headBytes, 0, headBytes.Length);
		stream.Write(body, 0, body.Length);
	}

	/// <summary>
	/// The data file's list for the game (gid) that asks, with the uuid that the device sent, or
	/// a new one for a device that sent none; null for a game that has no list.
	/// </summary>
	static string PromotionList(string parameters)
	{
		string gid = null;
		string uuid = string.Empty;
		foreach (string pair in parameters.Split('&'))
		{
			if (pair.StartsWith("gid="))
			{
				gid = Uri.UnescapeDataString(pair.Substring(4));
			}
			if (pair.StartsWith("uuid="))
			{
				uuid = Uri.UnescapeDataString(pair.Substring(5));
			}
		}
		if (uuid.Length == 0)
		{
			uuid = Guid.NewGuid().ToString("N");
		}
		XmlDocument data = new XmlDocument();
		data.XmlResolver = null;
		data.PreserveWhitespace = true;
		data.Load(Path.Combine(DataFolder, "promotion.xml"));
		foreach (XmlNode node in data.DocumentElement.ChildNodes)
		{
			XmlElement games = node as XmlElement;
			if (games != null && games.GetAttribute("gid") == gid)
			{
				games.RemoveAttribute("gid");
				games["uuid"].InnerText = uuid;
				return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + games.OuterXml;
			}
		}
		return null;
	}
}
