using System;
using System.Reflection;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Marks a static method that builds a scene of the game under the given name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class SceneAttribute : Attribute
	{
		public readonly string name;

		public SceneAttribute(string name)
		{
			this.name = name;
		}
	}

	/// <summary>
	/// What Unity's project settings and build settings hold for the game: its scenes, its layers,
	/// and where its servers are on this machine.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// The scene that the game starts with.
		/// </summary>
		public const string First = "splash";

		/// <summary>
		/// The music that the game loads from its Resources by name: blank clips of a length.
		/// </summary>
		static readonly string[] Music =
		{
			"Airport_Intro_Music",
			"Airport_BackgroundMusic_Track4",
			"Airport_BackgroundMusic_Track5",
			"Airport_MiniGamesMusic_Track2",
			"Airport_MiniGamesMusic_Track3"
		};

		/// <summary>
		/// The project's own layers, which the game finds by name.
		/// </summary>
		static readonly string[] Layers = { "Wall", "Obstacle", "Item" };

		/// <summary>
		/// Every outside address that the game fetches (the promotion servers that the code names,
		/// and the pictures their lists name) leads to the promotion stand-in on this machine.
		/// </summary>
		public static int promotionPort = PromotionServer.DefaultPort;

		/// <summary>
		/// Where the promotion list says the minigame statistics go.
		/// </summary>
		const string TrackerServer = "stats.studio.example";

		public static int trackerPort = global::TrackerServer.DefaultPort;

		public static void Register()
		{
			Host.layers.AddRange(Layers);
			Host.redirects["*"] = "127.0.0.1:" + promotionPort;
			Host.redirects[TrackerServer] = "127.0.0.1:" + trackerPort;
			foreach (string clip in Music)
			{
				Host.RegisterResource(clip, Host.AudioClip(clip, 90f));
			}
			foreach (Type type in typeof(Scenes).Assembly.GetTypes())
			{
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					foreach (SceneAttribute scene in method.GetCustomAttributes(typeof(SceneAttribute), false))
					{
						MethodInfo build = method;
						Host.RegisterScene(scene.name, () => build.Invoke(null, null));
					}
				}
			}
		}
	}
}
