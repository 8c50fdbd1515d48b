/*
 * Tests the hub's collection board: items placed from the item bar, their saved places and depth
 * order, saving under a decimal-comma culture, the back button, items thrown off the board and a
 * corrupt save. OpenHub(true) first records five finished minigames so the board opens by itself
 * with the item bar; OpenHub(false) leaves it closed, to be opened by its icon. State is read from
 * the scene: the board at y 0 is shown, the Uibar at y -3.1 is up, a disabled TouchBlockCollider
 * means hidden, items under CollectionStep1 are on the board and the one under an ItemHolder is in
 * the bar.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Airport.Tests
{
	public class CollectionBoardTests
	{
		/// <summary>
		/// The hub as the loader brings it, with the collection; after five finished minigames the
		/// board opens by itself with the item bar.
		/// </summary>
		static void OpenHub(bool reward)
		{
			// The count goes up before the loader runs, so the hub sees it when it loads.
			for (int i = 0; reward && i < 5; i++)
			{
				AirportManager.GetManager().IncreaseAmountOfCompletedMinigames();
			}
			AirportLoader.LoadAirport();
			Play.Until(() => Host.loadedScene == "airport" && !Loader.IsLoading(), 15f, "the hub");
		}

		static Camera BoardCamera
		{
			get { return GameObject.Find("CollectionCamera").camera; }
		}

		static float Y(string name)
		{
			return GameObject.Find(name).transform.position.y;
		}

		static bool BoardShown()
		{
			// 1e-4 allows for float error in the slide's end position.
			return Mathf.Abs(Y("CollectionBoard")) < 1e-4f;
		}

		static bool BarUp()
		{
			// The bar is up only while the board is shown and the Uibar sits at y -3.1.
			return BoardShown() && Mathf.Abs(Y("Uibar") + 3.1f) < 1e-4f;
		}

		/// <summary>
		/// Slid out: the board no longer keeps touches from the hub.
		/// </summary>
		static bool BoardHidden()
		{
			return !GameObject.Find("CollectionBoard/TouchBlockCollider").collider.enabled;
		}

		static List<CollectionItem> OnBoard()
		{
			return Object.FindObjectsOfType(typeof(CollectionItem)).Cast<CollectionItem>()
				.Where(item => item.transform.parent != null && item.transform.parent.name == "CollectionStep1").ToList();
		}

		static CollectionItem InBar()
		{
			return Object.FindObjectsOfType(typeof(CollectionItem)).Cast<CollectionItem>()
				.First(item => item.transform.parent != null && item.transform.parent.GetComponent<ItemHolder>() != null);
		}

		/// <summary>
		/// Which picture the item shows, as a frame of the collection's clip.
		/// </summary>
		static int Picture(CollectionItem item)
		{
			tk2dAnimatedSprite sprite = item.GetComponentInChildren<tk2dAnimatedSprite>();
			// The frame index in the first clip whose sprite id matches; -1 if none does.
			return System.Array.FindIndex(sprite.anim.clips[0].frames, f => f.spriteId == sprite.spriteId);
		}

		/// <summary>
		/// How far back the item's picture lies on the board: the smallest is in front.
		/// </summary>
		static float Depth(CollectionItem item)
		{
			return item.GetComponentInChildren<tk2dAnimatedSprite>().transform.localPosition.z;
		}

		static void CloseBoard()
		{
			Play.Tap(GameObject.Find("CollectionBackButton/Button").transform, BoardCamera);
			// Waits on the touch-blocking collider, not on the slide's position.
			Play.Until(BoardHidden, 3f, "the board sliding out");
		}

		[Fact]
		public void PlacedItemsComeBackAtTheirPlacesInTheirDepthOrder()
		{
			Play.Start("empty");
			OpenHub(true);
			Play.Until(BarUp, 4f, "the board with its item bar");
			CollectionItem first = InBar();
			int firstPicture = Picture(first);
			// Drops the item at a board position, converted through the board's camera.
			Play.Drag(first, new Vector3(-2f, 1f, 0f), BoardCamera);
			CloseBoard();

			OpenHub(true);
			Play.Until(BarUp, 4f, "the board with its item bar again");
			// Second visit: the first item is already on the board and a new item waits in the
			// bar.
			Assert.Equal(new[] { firstPicture }, OnBoard().Select(Picture));
			CollectionItem second = InBar();
			int secondPicture = Picture(second);
			Play.Drag(second, new Vector3(1.5f, 0.5f, 0f), BoardCamera);
			CloseBoard();

			// Restart so the board has to be rebuilt from the save.
			Play.Restart("empty");
			OpenHub(false);
			Play.Tap(Play.Find<AirportCollectionIcon>());
			Play.Until(BoardShown, 3f, "the board opened by its icon");
			Assert.False(BarUp(), "the icon opens the board without the item bar");
			// Sorted by depth, front first: the item placed second is expected in front.
			List<CollectionItem> items = OnBoard().OrderBy(Depth).ToList();
			Assert.Equal(new[] { secondPicture, firstPicture }, items.Select(Picture));
			Assert.True(Vector3.Distance(new Vector3(1.5f, 0.5f, 0f), items[0].transform.localPosition) < 1e-3f, "the second item's place");
			Assert.True(Vector3.Distance(new Vector3(-2f, 1f, 0f), items[1].transform.localPosition) < 1e-3f, "the first item's place");
			// The front item lies 0.01 nearer than the one behind, compared to four decimals: a
			// back item at z 0.05 puts the front one at 0.04.
			Assert.Equal(Depth(items[1]) - 0.01f, Depth(items[0]), 4);

			Play.Drag(items[1], new Vector3(-2.5f, 1f, 0f), BoardCamera);
			// Dragging the back item brings it in front of the other.
			Assert.True(Depth(items[1]) < Depth(items[0]), "the dragged item comes to the front");
			Play.NoExceptions();
		}

		[Fact]
		public void OnADeviceWithDecimalCommasAPlacedItemComesBackAtItsPlace()
		{
			// A culture like the invariant one but with a comma as decimal separator, so saved
			// positions must round-trip under it.
			CultureInfo device = CultureInfo.CurrentCulture;
			CultureInfo commas = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			commas.NumberFormat.NumberDecimalSeparator = ",";
			CultureInfo.CurrentCulture = commas;
			try
			{
				Play.Start("empty");
				OpenHub(true);
				Play.Until(BarUp, 4f, "the board with its item bar");
				Play.Drag(InBar(), new Vector3(-1.5f, 0.5f, 0f), BoardCamera);
				CloseBoard();

				Play.Restart("empty");
				OpenHub(false);
				Play.Tap(Play.Find<AirportCollectionIcon>());
				Play.Until(BoardShown, 3f, "the board opened by its icon");
				// Single fails unless exactly one item is on the board.
				Assert.True(Vector3.Distance(new Vector3(-1.5f, 0.5f, 0f), OnBoard().Single().transform.localPosition) < 1e-3f, "the item's place");
				Play.NoExceptions();
			}
			finally
			{
				// Restored in finally so a failing assert does not leave other tests on the comma
				// culture.
				CultureInfo.CurrentCulture = device;
			}
		}

		[Fact]
		public void TheBackButtonClosesTheOpenBoardBeforeItLeavesTheHub()
		{
			Play.Start("intro");
			OpenHub(false);
			Play.Tap(Play.Find<AirportCollectionIcon>());
			Play.Until(BoardShown, 3f, "the board opened by its icon");
			// The first Escape only closes the board and stays in the hub; the second leaves for
			// the intro.
			Host.PressKey(KeyCode.Escape);
			Play.Until(BoardHidden, 3f, "the board sliding out");
			Assert.Equal("airport", Host.loadedScene);

			Host.PressKey(KeyCode.Escape);
			Play.Until(() => Host.loadedScene == "intro" && !Loader.IsLoading(), 8f, "the intro");
			Play.NoExceptions();
		}

		[Fact]
		public void AnItemDroppedOffTheBorderIsThrownAwayAndTheBoardHidesByItself()
		{
			Play.Start("empty");
			OpenHub(true);
			Play.Until(BarUp, 4f, "the board with its item bar");
			CollectionItem item = InBar();
			// Dropped past the border: the item loses its parent at once and is expected gone
			// within 2.5 seconds.
			Play.Drag(item, new Vector3(-4.7f, -3.2f, 0f), BoardCamera);
			Assert.Null(item.transform.parent);
			Play.Until(() => item == null, 2.5f, "the thrown item going away");

			// The board hides with no tap on the back button.
			Play.Until(BoardHidden, 5f, "the board hiding by itself");
			Assert.Empty(OnBoard());
			// The "unsaved" default tells a missing key from an empty one: the key must exist and
			// hold nothing.
			Assert.Equal(string.Empty, PlayerPrefs.GetString("collectiondata", "unsaved"));
			Play.NoExceptions();
		}

		[Fact]
		public void ACorruptSavedRecordLeavesTheItemsBeforeItAndEmptiesTheSave()
		{
			Play.Start("empty");
			// A save whose second record is malformed: the first record's item, picture 4, is
			// still expected on the board.
			PlayerPrefs.SetString("collectiondata", "4:1:1:-0.01,9:2,");
			OpenHub(false);
			Play.Tap(Play.Find<AirportCollectionIcon>());
			Play.Until(BoardShown, 3f, "the board opened by its icon");
			Assert.Equal(new[] { 4 }, OnBoard().Select(Picture));

			CloseBoard();
			// Closing the board then writes an empty save.
			Assert.Equal(string.Empty, PlayerPrefs.GetString("collectiondata"));
			Play.NoExceptions();
		}
	}
}
