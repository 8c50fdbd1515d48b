using System.Linq;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	/// <summary>
	/// The luggage car minigame: the child hooks the trailer to the car, pulls it to the plane,
	/// lays the track, puts the bags on it and gives the panda a high five.
	/// </summary>
	public class LuggageCarTests
	{
		[Fact]
		public void TheBagsGoFromTheTrailerIntoThePlaneAndTheHighFiveEndsTheSteps()
		{
			Play.Start("minigame4luggagecar");
			LuggageCar car = Play.Find<LuggageCar>();
			TrailerCar trailer = Play.Find<TrailerCar>();
			Host.Run(1f);
			Play.Until(() => car.transform.Find("Body/RearLightSprite").renderer.enabled, 12f, "the car coming for the loaded trailer");
			Assert.All(Bags(), bag => Assert.Equal(trailer.transform.Find("Body/BagsHolder/BagsContainer"), bag.transform.parent));

			Play.Drag(car, car.transform.position + new Vector3(-0.7f, 0f, 0f));
			Host.Run(1f);
			Assert.Equal(car.transform, trailer.transform.parent);
			for (int drives = 0; car.transform.position.x < 4.6f; drives++)
			{
				Assert.True(drives < 8, "the car did not reach the plane");
				Play.Drag(car, car.transform.position + new Vector3(0.8f, 0f, 0f));
				Host.Run(0.8f);
			}
			LuggageTrack track = Play.Find<LuggageTrack>();
			Vector3 trackStart = GameObject.Find("LuggageTrackStart").transform.position;
			Play.Until(() => track.transform.position == trackStart, 6f, "the track coming");

			Play.Drag(track, Play.Find<LuggageTrackArea>().transform.position);
			Host.Run(1.5f);
			foreach (LuggageDelivery bag in Bags())
			{
				Play.Drag(bag, track.transform.Find("TrackEntrance").position);
				Host.Run(0.5f);
			}
			Transform cargo = Play.Find<LuggageAirplane>().transform.Find("Cargo");
			Play.Until(() => Bags().All(bag => bag.transform.parent == cargo), 10f, "the bags going into the hold");

			Transform hands = Play.Find<PandaHighFive>().transform.Find("Panda/Hands");
			Play.Until(() => !hands.Find("HandsUp").GetComponentInChildren<Renderer>().enabled && hands.Find("HandsHighFive").GetComponentInChildren<Renderer>().enabled, 15f, "the panda holding up its hand");
			// A touch in the lean's first 0.1 s would end the punch before the lean holds, and the
			// hold would then never be let go: the child waits a moment, as children do.
			Host.Run(1f);
			Play.Tap(hands.Find("HandsHighFive/HandHighFiveRight"), Play.Find<HighFiveScript>().GetComponentInChildren<Camera>());
			Play.Until(() => Host.log.Contains("Steps completed"), 5f, "the steps ending");
			Play.NoExceptions();
		}

		[Fact]
		public void TheTrailerCannotBeDraggedWhileTheBagsAreDropping()
		{
			Play.Start("minigame4luggagecar");
			TrailerCar trailer = Play.Find<TrailerCar>();
			Play.Until(() => Bags().Any(bag => bag.transform.parent.name == "BagsContainer"), 5f, "the bags dropping");
			Vector3 start = trailer.transform.position;

			Play.Drag(trailer, start + new Vector3(0.8f, 0f, 0f));
			Host.Run(0.5f);

			Assert.Equal(start, trailer.transform.position);
			Play.Until(() => Play.Find<LuggageCar>().transform.Find("Body/RearLightSprite").renderer.enabled, 5f, "the car coming");
			Play.Drag(trailer, start + new Vector3(-0.6f, 0f, 0f));
			Host.Run(0.5f);
			Assert.True(trailer.transform.position.x < start.x - 0.3f, "the trailer did not follow the finger once the car had come");
			Play.NoExceptions();
		}

		static LuggageDelivery[] Bags()
		{
			return Object.FindObjectsOfType(typeof(LuggageDelivery)) as LuggageDelivery[];
		}
	}
}
