/*
 * Fills a search field with random item copies. Start gathers every ItemBehaviour in the scene as
 * a template, listens to each one and sorts the child places by allowed size. CreateNewField
 * destroys the last field's copies and places amountOfItems new copies on random Normal places.
 * The first itemToFindAmount copies are marked as targets. Only the Normal places are filled; the
 * Small and Big lists are sorted but not used by the filling.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemsCaster : MonoBehaviour {
	public int amountOfItems = 15;
	/// <summary>
	/// The caller can overwrite this before CreateNewField; the minigame step sets it to its animal
	/// count.
	/// </summary>
	public int itemToFindAmount = 4;

	private List<ItemBehaviour> itemsToFind;
	private List<ItemBehaviour> allItems;
	private RandomList<ItemBehaviour> randomItemList;
	private List<ItemBehaviour> itemsOnField;

	private FindItemPlace[] allItemPlaces;
	private List<FindItemPlace> allSmallItemsPlaces;
	private List<FindItemPlace> allNormalItemsPlaces;
	private List<FindItemPlace> allBigItemsPlaces;


	// Use this for initialization
	void Start () {
		allItems = UnityObjectHelper.FindObjectsByTypeAsList<ItemBehaviour>();
		allItems.ForEach( (finditem) => {
			finditem.AddEventListener(gameObject);
		});
		itemsOnField = new List<ItemBehaviour>();

		allItemPlaces = GetComponentsInChildren<FindItemPlace>();
		SortItemPlaces();
	}

	private void SortItemPlaces() {
		allSmallItemsPlaces = new List<FindItemPlace>();
		allNormalItemsPlaces = new List<FindItemPlace>();
		allBigItemsPlaces = new List<FindItemPlace>();

		foreach(FindItemPlace itemPlace in allItemPlaces) {
			if(itemPlace.allowedType == FindItemType.Small) {
				allSmallItemsPlaces.Add(itemPlace);
			} else if(itemPlace.allowedType == FindItemType.Normal) {
				allNormalItemsPlaces.Add(itemPlace);
			} else if(itemPlace.allowedType == FindItemType.Big) {
				allBigItemsPlaces.Add(itemPlace);
			}
		}

		Debug.Log("small:" + allSmallItemsPlaces.Count);
		Debug.Log("normal:" + allNormalItemsPlaces.Count);
		Debug.Log("big:" + allBigItemsPlaces.Count);
	}

	
	// Update is called once per frame
	void Update () {

	}

	public void CreateNewField () {
		if(itemsOnField.Count > 0) {
			ClearOldGame();
		}

		if(itemsToFind == null) {
			itemsToFind = new List<ItemBehaviour>();
		} else {
			// The same list object is cleared rather than replaced, so a reference returned
			// earlier by ItemsToFind still sees the new targets.
			itemsToFind.Clear();
		}

		randomItemList = new RandomList<ItemBehaviour>(allItems);
		RandomList<FindItemPlace> randomNormalItemPlaceList = new RandomList<FindItemPlace>(allNormalItemsPlaces);

		// Targets are chosen first. Every later pick is checked against them, so decoys never
		// share a sprite id with a target, and the targets differ from each other.
		for(int i=0;i < amountOfItems; i++) {
			ItemBehaviour itemPrefab = GetRandomValidItem();
			FindItemPlace itemPlace;

			itemPlace = randomNormalItemPlaceList.GetAny();
			// If no place is returned, i is decremented and the same index is tried again.
			if(itemPlace != null) {
				ItemBehaviour item = CreateNewItem(itemPrefab, itemPlace);

				itemsOnField.Add(item);

				// With 15 items and 4 to find, indices 0 to 3 become the targets.
				if(i < itemToFindAmount) {
					AddItemToFind(item);
				}
			} else {
				i--;
			}
		}
		
	}

	private ItemBehaviour GetRandomValidItem() {
		ItemBehaviour validItem = null;

		bool notPerfect = true;

		// The loop repeats until a random template passes both checks, so it returns only once a
		// suitable template is drawn.
		while(notPerfect) {
			validItem = randomItemList.GetAny();

			if(!IsFindItem(validItem) && HasValidSprite(validItem)) {
				notPerfect = false;
			}
		}

		return validItem;
	}

	private bool IsFindItem(ItemBehaviour item) {
		bool findItem = false;

		if(itemsToFind.Contains(item)) {
			findItem = true;
		}

		return findItem;
	}

	private bool HasValidSprite(ItemBehaviour item) {
		bool validSprite = true;

		if(itemsToFind != null) {
			// Compares sprite ids, not references, because the targets are instantiated copies
			// while the candidates are templates.
			if(itemsToFind.Find( (finditem) => item.GetSpriteId() == finditem.GetSpriteId()) != null) {
				validSprite = false;
			}
		}

		return validSprite;
	}

	private void AddItemToFind(ItemBehaviour item) {
		item.findMe = true;
		itemsToFind.Add(item);
	}

	private ItemBehaviour CreateNewItem(ItemBehaviour item, FindItemPlace place) {
		// The copy is placed at the place's world position and then parented to it, so it ends up
		// at local zero and is removed along with the place.
		ItemBehaviour newItem = Instantiate(item) as ItemBehaviour;
		newItem.transform.position = place.transform.position;
		newItem.transform.parent = place.transform;

		return newItem;
	}

	private void ClearOldGame() {
		itemsOnField.ForEach( (item) => {
			Destroy(item.gameObject);
		});

		itemsOnField.Clear();
	}

	public void EnableItems(bool enable) {
		itemsOnField.ForEach( (item) => item.ToggleOn(enable));
	}

	public void ShrinkOthersThan(ItemBehaviour item) {
		foreach(ItemBehaviour otherItem in itemsOnField) {
			if(otherItem != item) {
				otherItem.Shrink();
			}
		}
	}

	/// <summary>
	/// Returns the live list itself, not a copy.
	/// </summary>
	public List<ItemBehaviour> ItemsToFind() {
		return itemsToFind;
	}
}
