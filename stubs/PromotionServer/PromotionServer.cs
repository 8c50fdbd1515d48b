// Stand-in for the game maker's promotion server, the ad service behind the addresses that the
// promotion scripts name (gameserver/Helper.action): a small HTTP server on 127.0.0.1 that
// answers the promotion request with the asking game's (gid) promotion list from its data file
// (promotion.xml, in the XML form that the game's scripts read), giving the asking device its
// uuid, and serves the images that the lists name from its images folder. The host points the game's server addresses at it
// through Host.redirects.
using System;
using System.IO;
using System.Text;
using System.Xml;

public sealed class PromotionServer : LoopbackServer
{
	/// <summary>
	/// The port that the start gives it.
	/// </summary>
	public const int DefaultPort = 18080;

	static readonly string DataFolder = Path.Combine(AppContext.BaseDirectory, "PromotionServer");

	PromotionServer(int port) : base(port)
	{
	}

	/// <summary>
	/// Listens on the port given, or on a free one for 0.
	/// </summary>
	public static PromotionServer Start(int port)
	{
		return new PromotionServer(port);
	}

	protected override byte[] Answer(string target, out int status, out string type)
	{
		int query = target.IndexOf('?');
		string path = Uri.UnescapeDataString(query < 0 ? target : target.Substring(0, query));
		string parameters = query < 0 ? string.Empty : target.Substring(query + 1);
		string list;
		string image = Path.Combine(DataFolder, "images", Path.GetFileName(path));
		status = 200;
		if (path == "/gameserver/Helper.action" && (list = PromotionList(parameters)) != null)
		{
			type = "text/xml; charset=utf-8";
			return Encoding.UTF8.GetBytes(list);
		}
		if (path.StartsWith("/gameserver/images/") && File.Exists(image))
		{
			type = "image/png";
			return File.ReadAllBytes(image);
		}
		status = 404;
		type = "text/plain";
		return new byte[0];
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
