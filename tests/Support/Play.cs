using System;
using System.Collections.Generic;
using Player;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	/// <summary>
	/// Drives the game as a child would: a fresh install starting at a scene built by the
	/// player's builders, touches on what the screen shows, and frames.
	/// </summary>
	public static class Play
	{
		public static void Start(string scene)
		{
			Fresh.Install();
			Scenes.Register();
			Host.LoadScene(scene);
		}

		/// <summary>
		/// A fresh install whose hub station of this minigame holds these animals, and the child
		/// taps it: the minigame starts with them as the last played one's.
		/// </summary>
		public static void StartFromStation(MinigameType type, params AnimalType[] animals)
		{
			Fresh.Install();
			AirportManager.GetManager().SetAnimalTypesInAnimalMinigame(type, new List<AnimalType>(animals));
			AirportManager.GetManager().SetLastPlayedMinigameType(type);
			Scenes.Register();
			Host.LoadScene(type.ToString().ToLower());
		}

		/// <summary>
		/// The game starts again on the same device at the scene given.
		/// </summary>
		public static void Restart(string scene)
		{
			Fresh.Restart();
			Scenes.Register();
			Host.LoadScene(scene);
		}

		public static T Find<T>() where T : UnityEngine.Object
		{
			return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
		}

		/// <summary>
		/// Where a world point shows on the screen, through the given camera or the main one.
		/// </summary>
		public static Vector2 ScreenOf(Vector3 world, Camera camera = null)
		{
			Vector3 screen = (camera ?? Camera.main).WorldToScreenPoint(world);
			return new Vector2(screen.x, screen.y);
		}

		public static void Tap(Component target, Camera camera = null)
		{
			Host.Tap(ScreenOf(target.transform.position, camera));
		}

		public static void Drag(Component target, Vector3 worldTo, Camera camera = null)
		{
			Host.Drag(ScreenOf(target.transform.position, camera), ScreenOf(worldTo, camera), 0.5f);
		}

		public static void Until(Func<bool> condition, float maxSeconds, string what)
		{
			Assert.True(Host.RunUntil(condition, maxSeconds), what + " did not happen within " + maxSeconds + " game seconds");
		}

		/// <summary>
		/// No script threw while the game ran.
		/// </summary>
		public static void NoExceptions()
		{
			Assert.True(Host.exceptions.Count == 0, Host.exceptions.Count == 0 ? string.Empty : Host.exceptions[0].ToString());
		}
	}
}
