using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	public class AirportHubTests
	{
		[Fact]
		public void StationAssignmentsSurviveARestart()
		{
			Fresh.Install();
			AirportManager.GetManager().SetAnimalTypesInAnimalMinigame(MinigameType.MiniGame1CarSeats, AnimalType.Hippo);
			AirportManager.GetManager().SetAnimalTypesInAnimalMinigame(MinigameType.MiniGame9Maze, new List<AnimalType> { AnimalType.Cow, AnimalType.Bear });

			Fresh.Restart();
			Dictionary<MinigameType, List<AnimalType>> loaded = AirportSaver.LoadAnimalMinigames();

			Assert.Equal(new[] { AnimalType.Hippo }, loaded[MinigameType.MiniGame1CarSeats]);
			Assert.Equal(new[] { AnimalType.Cow, AnimalType.Bear }, loaded[MinigameType.MiniGame9Maze]);
			Assert.Equal(new[] { AnimalType.None }, loaded[MinigameType.MiniGame3PassportQueue]);
			Assert.False(loaded.ContainsKey(MinigameType.MiniGame4LuggageCar));
		}

		[Fact]
		public void ASavedEntryWithAnUnknownNameIsSkippedAndTheRestKept()
		{
			Fresh.Install();
			PlayerPrefs.SetString("airportminigamesdata", "MiniGame1CarSeats;Hippo,|MiniGame99Unknown;Cow,|MiniGame3PassportQueue;Unicorn,|MiniGame9Maze;Bear,|");

			Dictionary<MinigameType, List<AnimalType>> loaded = AirportSaver.LoadAnimalMinigames();

			Assert.Equal(new[] { AnimalType.Hippo }, loaded[MinigameType.MiniGame1CarSeats]);
			Assert.Equal(new[] { AnimalType.Bear }, loaded[MinigameType.MiniGame9Maze]);
			Assert.Equal(new[] { AnimalType.None }, loaded[MinigameType.MiniGame3PassportQueue]);
		}
	}
}
