using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The start: plays Unity's part as host. It registers the game's scenes, loads the first one
	/// (or the one given) and runs frames for the game seconds given, touching the screen where
	/// the arguments say; the engine's log goes to the console.
	/// Arguments: [scene] [--seconds N] [--tap X,Y@T] [--drag X1,Y1>X2,Y2@T] (screen pixels, game seconds),
	/// [--seed N] for the game's random numbers, [--promotion-server] to run the stand-ins of the maker's
	/// servers (promotion and statistics tracker),
	/// [--pref KEY=VALUE] to store a value in PlayerPrefs before the start, as a device that played
	/// before holds it, [--rate LABEL@T] to press the rating dialog's button with that label at T.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = Scenes.First;
			float seconds = 20f;
			List<KeyValuePair<float, Action>> touches = new List<KeyValuePair<float, Action>>();
			int? seed = null;
			bool promotionServer = false;
			List<string> prefs = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--seconds":
						seconds = Number(args[++i]);
						break;
					case "--tap":
						touches.Add(Touch(args[++i], false));
						break;
					case "--drag":
						touches.Add(Touch(args[++i], true));
						break;
					case "--seed":
						seed = (int)Number(args[++i]);
						break;
					case "--promotion-server":
						promotionServer = true;
						break;
					case "--pref":
						prefs.Add(args[++i]);
						break;
					case "--rate":
						string rate = args[++i];
						string label = rate.Substring(0, rate.LastIndexOf('@'));
						touches.Add(new KeyValuePair<float, Action>(Number(rate.Substring(rate.LastIndexOf('@') + 1)), () => Host.ChooseRating(label)));
						break;
					default:
						scene = args[i];
						break;
				}
			}
			touches.Sort((a, b) => a.Key.CompareTo(b.Key));

			Host.Reset();
			Host.logWriter = Console.Out;
			if (seed.HasValue)
			{
				Host.Seed(seed.Value);
			}
			PromotionServer server = promotionServer ? PromotionServer.Start(Scenes.promotionPort) : null;
			TrackerServer tracker = promotionServer ? TrackerServer.Start(Scenes.trackerPort) : null;
			foreach (string pref in prefs)
			{
				PlayerPrefs.SetString(pref.Substring(0, pref.IndexOf('=')), pref.Substring(pref.IndexOf('=') + 1));
			}
			Scenes.Register();
			Host.LoadScene(scene);
			int next = 0;
			while (Time.time < seconds)
			{
				if (next < touches.Count && Time.time >= touches[next].Key)
				{
					touches[next++].Value();
					continue;
				}
				Host.Frame();
			}
			if (server != null)
			{
				server.Stop();
				tracker.Stop();
			}
			Console.WriteLine("Loaded scene: " + Host.loadedScene);
			return Host.exceptions.Count == 0 ? 0 : 1;
		}

		static float Number(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		static Vector2 Point(string text)
		{
			string[] xy = text.Split(',');
			return new Vector2(Number(xy[0]), Number(xy[1]));
		}

		/// <summary>
		/// "X,Y@T" taps at T; "X1,Y1>X2,Y2@T" drags from T over half a second.
		/// </summary>
		static KeyValuePair<float, Action> Touch(string text, bool drag)
		{
			string[] at = text.Split('@');
			float time = Number(at[1]);
			if (drag)
			{
				string[] ends = at[0].Split('>');
				Vector2 from = Point(ends[0]);
				Vector2 to = Point(ends[1]);
				return new KeyValuePair<float, Action>(time, () => Host.Drag(from, to, 0.5f));
			}
			Vector2 point = Point(at[0]);
			return new KeyValuePair<float, Action>(time, () => Host.Tap(point));
		}
	}
}
