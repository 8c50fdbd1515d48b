using System.Linq;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	/// <summary>
	/// The phone minigame started on its own, as a tester starts it: the coins go into the slot,
	/// then the number shown is dialled key by key.
	/// </summary>
	public class PhoneGameTests
	{
		[Fact]
		public void TheCoinsGoInTheNumberIsDialledAndTheGameEnds()
		{
			Play.Start("minigame10phone");
			Play.Until(() => Object.FindObjectsOfType(typeof(CoinBehavior)).Length == 6, 5f, "six coins");
			float sum = Object.FindObjectsOfType(typeof(CoinBehavior)).Cast<CoinBehavior>().Sum(c => c.value);
			Assert.Equal("$" + sum.ToString("0.00"), InsertCoins());

			string number = NumberToDial();
			Assert.Equal(8, number.Length);
			Assert.Equal('0', number[0]);
			Assert.Equal(string.Empty, Text("numberDialed"));
			foreach (char digit in number)
			{
				Play.Tap(Key(digit));
			}
			Assert.Equal(number, Text("numberDialed"));

			Play.Until(() => Host.log.Contains("Steps completed"), 15f, "the steps ending");
			Assert.Contains(Host.log, line => line.StartsWith("Hello") && line.EndsWith(" was found!"));
			Play.NoExceptions();
		}

		/// <summary>
		/// A key out of order is refused; six seconds without a right key, the next one is hinted
		/// in green.
		/// </summary>
		[Fact]
		public void AKeyPressedOutOfOrderIsNotAcceptedAndTheNextIsHinted()
		{
			Play.Start("minigame10phone");
			InsertCoins();
			string number = NumberToDial();

			Button wrong = Key(number[1] != '0' ? number[1] : '#');
			Play.Tap(wrong);
			Assert.Equal(string.Empty, Text("numberDialed"));
			Assert.True(wrong.transform.Find("WrongKeySound").audio.isPlaying);

			Play.Tap(Key('0'));
			Assert.Equal("0", Text("numberDialed"));

			Button next = Key(number[1]);
			tk2dSprite hint = next.transform.Find("numberHighlight/keySprite").GetComponent<tk2dSprite>();
			Host.Run(5.5f);
			Assert.False(next.animation.isPlaying);
			Host.Run(1f);
			Assert.Equal(hint.GetSpriteIdByName("button-3"), hint.spriteId);
			Assert.True(next.animation.isPlaying);
			Play.NoExceptions();
		}

		/// <summary>
		/// Drags each coin, once it has fallen, into the slot until none is left, then waits for
		/// the number to dial to show; what the display showed when the last coin was in.
		/// </summary>
		internal static string InsertCoins()
		{
			Play.Until(() => Object.FindObjectsOfType(typeof(CoinBehavior)).Length == 6, 5f, "six coins");
			Host.Run(1.5f);
			Transform slot = Play.Find<CoinGate>().transform;
			for (int tries = 0; tries < 12 && Object.FindObjectsOfType(typeof(CoinBehavior)).Length > 0; tries++)
			{
				Play.Drag((CoinBehavior)Object.FindObjectsOfType(typeof(CoinBehavior))[0], slot.position);
				Host.Run(0.5f);
			}
			Play.Until(() => Object.FindObjectsOfType(typeof(CoinBehavior)).Length == 0, 3f, "every coin in the slot");
			string shown = Text("numberDialed");
			Play.Until(() => NumberToDial().Length > 0, 5f, "the number to dial");
			Host.Run(1.5f);
			return shown;
		}

		internal static string NumberToDial()
		{
			return Text("numberToDial");
		}

		static string Text(string name)
		{
			return GameObject.Find(name).GetComponent<tk2dTextMesh>().text;
		}

		internal static Button Key(char value)
		{
			return GameObject.Find("Key" + value).GetComponent<Button>();
		}
	}
}
