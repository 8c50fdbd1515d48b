/*
 * Runs the collection board. InitCollection loads saved items once, optionally fills the tray
 * through Uibar, and hooks up the back button, sparks and click sound. Dragged items answer back
 * here: drag start brings an item to the front, and drag end discards it outside the board or
 * places it if it came from a holder. Drag end then saves every item and restarts a 4 s timer that
 * dispatches "OnAutoHideBoard". Depth is tracked in mostforwardZ, where a smaller sprite z counts
 * as further forward.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionStep1 : DispatchingMonoBehaviour
{
    public Camera collectionCamera;
    public CollectionItem itemPrefab;

    private Uibar uibar;
    private List<CollectionItem> collectionItems;
    private CollectionBackButton backButton;

    private AreaSparks sparks;

    /// <summary>
    /// The smallest sprite z among the items, which is the frontmost item.
    /// </summary>
    private float mostforwardZ = 0f;
    public static int amountOfItems = 30;

    private AudioSource clickSound;

	void Start ()
    {
	    
	}

    public void InitCollection(bool showOnlyBoard)
    {    
        // The list is created only once, so saved items load only on the first call; the list is
        // assigned before LoadAll runs.
        if (collectionItems == null)
        {
            collectionItems = new List<CollectionItem>();
            LoadAll();
        }

        // With showOnlyBoard the tray is never filled or shown, so only the saved board appears.
        if (!showOnlyBoard)
        {
            uibar = GetComponentInChildren<Uibar>();
            uibar.SetCollectionItemPrefab(itemPrefab);
            uibar.AddEventListener(gameObject);
            uibar.PrepareItems();
            uibar.SlideUp();
        }

        backButton = UnityObjectHelper.FindObjectByType<CollectionBackButton>();
        backButton.AddEventListener(gameObject);

        this.sparks = GetComponentInChildren<AreaSparks>();

        backButton.Show();

        this.mostforwardZ = this.DecideMostForwardValue();

        this.clickSound = this.transform.Find("clickSound").audio;
    }
    
    private void OnUiBarReady()
    {
        
    }

    private void OnItemTaken(ItemHolder holder)
    {
        this.PlayClickSound();
    }

    private void OnNewCollectionItemCreated(CollectionItem item)
    {

    }

    private void OnItemDragStart(CollectionItem item)
    {
        // Cancels the pending auto-hide so the board stays up while an item is being dragged.
        CancelInvoke("AutoHideBoard");
       
        this.ReArrangeObject(item);
        
        this.PlayClickSound();
    }

    public void ReArrangeObject(CollectionItem selectedItem)
    {
        // Looks for another item whose z is exactly mostforwardZ. If the selected item is already
        // frontmost, or no z matches, nothing moves. For example, with a front z of -0.3 the
        // selected item moves to -0.31 and becomes the new front.
        CollectionItem mostForwardItem = this.collectionItems.Find(item => item.GetSpriteZ() == this.mostforwardZ && item != selectedItem);
    
        if (mostForwardItem)
        {
            selectedItem.MoveForward(mostForwardItem.GetSpriteZ() - 0.01f);
            this.mostforwardZ = selectedItem.GetSpriteZ();
        }
    }

    /// <summary>
    /// Returns the smallest sprite z, or 0 when there are no items.
    /// </summary>
    private float DecideMostForwardValue()
    {
        if (this.collectionItems.Count > 0)
        {
            float minZ = this.collectionItems[0].GetSpriteZ();
            
            foreach (CollectionItem item in this.collectionItems)
            {
                if (item.GetSpriteZ() < minZ)
                {
                    minZ = item.GetSpriteZ();
                }
            }

            return minZ;
        }

        return 0.0f;
    }

    private float GetMostForwardZ()
    {
        float mostForwardZ = 0.0f;

        if (this.collectionItems.Count > 0)
        {
            mostForwardZ = this.collectionItems[0].GetSpriteZ();

            foreach (CollectionItem item in this.collectionItems)
            {
                float itemZ = item.GetSpriteZ();

                if (itemZ < mostForwardZ)
                {
                    mostForwardZ = itemZ;
                }
            }
        }

        return mostForwardZ;
    }

    private void OnItemDragEnd(CollectionItem item)
    {
        // An item dropped off the board is removed from the list before the front z is recomputed,
        // so the discarded item is not counted.
        if (this.IsItemOutOfBounds(item))
        {
			Remove(item);

            this.mostforwardZ = this.DecideMostForwardValue();

            item.Discard();
            item.DestoryWithDelay(2.0f);
        }
        else if (item.IsDocked())
        {
            this.sparks.transform.localPosition = Vector3Helper.ModifyXY(this.sparks.transform.localPosition, item.transform.localPosition.x, item.transform.localPosition.y);
            this.sparks.StartSparks();

            item.transform.localPosition = Vector3Helper.ModifyZ(item.transform.localPosition, 0.0f);

            this.ReArrangeObject(item);
        }

		// Saving happens on every drop, including discards, so the stored record always matches
		// the list.
		this.SaveAll();

        this.InvokeAutoBoardHider();
        item.ToggleDocked(false);
    }

    private bool IsItemOutOfBounds(CollectionItem item)
    {
        bool outOfBounds = true;

        // The item counts as on the board if a ray from its position along this object's forward
        // hits any collider with a CollectionBorder within 100 units.
        RaycastHit[] hits = Physics.RaycastAll(item.transform.position, transform.forward, 100.0f);
        foreach (RaycastHit hit in hits)
        {
            CollectionBorder collBorder = hit.collider.GetComponent<CollectionBorder>();
            if (collBorder != null)
            {
                outOfBounds = false;
            }
        }

        return outOfBounds;
    }
	
	public void SaveAll()
	{
		// The record is cleared first because ParseForSave only appends; the items are written in
		// list order.
		PersistentData.Get().collectionData = string.Empty;
		collectionItems.ForEach(item => CollectionSaveManager.Get().ParseForSave(item));
	}

	private void LoadAll()
	{
        // Resetting the manager makes it find this CollectionStep1 again and read the current
        // stored data.
        CollectionSaveManager.DeleteManager();
		CollectionSaveManager.Get().TryLoad();
	}

    private void OnCollectionBackButtonPressed(CollectionBackButton button)
    {
        button.Hide();

        DispatchMessage("OnBackButtonPressed", null);
    }

	public void Remove(CollectionItem collItem)
	{
		collectionItems.Remove(collItem);
	}
	
	public void Add(CollectionItem collItem)
	{
		collectionItems.Add(collItem);	
	}

    private void PlayClickSound()
    {
        // A click during playback is skipped rather than restarting the sound.
        if (!this.clickSound.isPlaying)
        {
            this.clickSound.Play();
        }
    }

    private void InvokeAutoBoardHider()
    {
        // Cancelling first makes each drop restart the 4 s countdown instead of stacking timers.
        this.CancelInvoke("AutoHideBoard");

        Invoke("AutoHideBoard", 4f);
    }

    private void AutoHideBoard()
    {
        this.DispatchMessage("OnAutoHideBoard", this);
    }
}
