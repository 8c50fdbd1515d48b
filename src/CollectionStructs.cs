/*
 * Three pieces of the collection screen's tray. Uibar fills each child ItemHolder with a new
 * collection item whose id is not used by another holder. Each holder docks its item, shrinks it
 * to fit, and listens for the item's drag start. When the item is dragged, the holder undocks it,
 * restores its size and dispatches "OnItemTaken". Uibar answers that by sliding down and passing
 * the event on. SetCollectionItemPrefab must be called before PrepareItems.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
public class CollectionitemCollider : MonoBehaviour
{
    void Start()
    {

    }

    /// <summary>
    /// Fits the box to the sprite's current bounds in x and y, keeping the collider's existing z
    /// depth. It is called again after each rescale so the hit area follows the visible size.
    /// </summary>
    public void Init(tk2dSprite sprite)
    {
        BoxCollider box = (BoxCollider)this.collider;

        Vector3 spriteBounds = sprite.GetBounds().size;
        box.size = new Vector3(spriteBounds.x, spriteBounds.y, this.collider.bounds.size.z);
    }
}

[RequireComponent(typeof(BoxCollider))]
public class ItemHolder : DispatchingMonoBehaviour
{
    private CollectionItem attachedItem;

    void Start ()
    {
	
	}

    /// <summary>
    /// The item becomes a child at the holder's origin, and the holder registers as its listener so
    /// OnItemDragStart reaches it. attachedItem is set before ShrinkItem because ShrinkItem reads
    /// it.
    /// </summary>
    public void AttachItem(CollectionItem item)
    {
        item.ToggleDocked(true);

        item.transform.parent = this.transform;
        item.transform.localPosition = Vector3.zero;

        item.AddEventListener(gameObject);

        item.transform.localRotation = this.transform.localRotation;

        this.attachedItem = item;

        this.ShrinkItem();
    }

    private void OnItemDragStart(CollectionItem item)
    {
        this.DetachItem();
    }

    /// <summary>
    /// Does nothing when no item is attached, so repeated calls are harmless. EnlargeItem must run
    /// before attachedItem is cleared, because it works on that item.
    /// </summary>
    public void DetachItem()
    {
        if (this.attachedItem != null)
        {
            this.attachedItem.RemoveEventListener(gameObject);
            this.attachedItem.transform.parent = null;
            this.attachedItem.transform.localRotation = Quaternion.identity;
            this.attachedItem.AddToCollection();

            this.EnlargeItem();

            this.attachedItem = null;

            DispatchMessage("OnItemTaken", this);
        }
    }

    private void ShrinkItem()
    {
        this.attachedItem.transform.localScale = this.CalculateScale();

        this.attachedItem.GetCollider().Init(this.attachedItem.GetSprite());
    }

    /// <summary>
    /// Fits the item inside the holder's collider without ever enlarging it, keeping its aspect.
    /// For example, a 2x1 holder and a 4x4 sprite give ratios 0.5 and 0.25, so the scale is (0.25,
    /// 0.25, 1). A 1x1 sprite in a 2x2 holder gives ratios of 2 each, clamped to 1, so the scale
    /// stays 1.
    /// </summary>
    private Vector3 CalculateScale()
    {
        Vector3 holderWorldSize = collider.bounds.size;
        Vector3 collItemWorldSize = attachedItem.GetSprite().GetBounds().size;

        Vector3 sizeRatio = new Vector3(
                    holderWorldSize.x / collItemWorldSize.x,
                    holderWorldSize.y / collItemWorldSize.y,
                    1.0f);

        sizeRatio.x = Mathf.Clamp(sizeRatio.x, 0, 1);
        sizeRatio.y = Mathf.Clamp(sizeRatio.y, 0, 1);

        float sizeRatioFloat = Mathf.Min(sizeRatio.x, sizeRatio.y);

        return new Vector3(sizeRatioFloat, sizeRatioFloat, 1.0f);
        
    }

    private void EnlargeItem()
    {
        Debug.Log("Enlarge item");

        this.attachedItem.transform.localScale = Vector3.one;

        this.attachedItem.GetCollider().Init(this.attachedItem.GetSprite());
    }
}

public class Uibar : DispatchingMonoBehaviour
{
    private List<ItemHolder> itemHolders;
    private CollectionItem collectionItemPrefab;

    void Start()
    {
        this.itemHolders = new List<ItemHolder>(GetComponentsInChildren<ItemHolder>());

        // Registers as listener on every holder so OnItemTaken comes back here.
        this.itemHolders.ForEach(holder => holder.AddEventListener(gameObject));

        AnimationHelper.SetToPercentage(animation, 0.0f);
        
    }

    public void SlideUp()
    {
        // Restarts the animation from 0 percent; OnUIReady then freezes it by setting the play
        // speed to 0.
        AnimationHelper.SetToPercentageAndPlay(animation, 0.0f);
    }

    private void OnUIReady()
    {
        AnimationHelper.SetPlaySpeed(animation, 0.0f);

        DispatchMessage("OnUiBarReady", null);
    }

    public void SlideDown()
    {
        // Resumes the frozen animation at normal speed.
        AnimationHelper.SetPlaySpeed(animation, 1.0f);
    }

    public void PrepareItems()
    {
        // PrepareItems can be called before Start has run, so the holders are looked up here too.
        if (this.itemHolders == null)
        {
            this.itemHolders = new List<ItemHolder>(GetComponentsInChildren<ItemHolder>());
        }
        
        // The item holders hold a random collection item.
        List<int> ids = new List<int>();

        foreach (ItemHolder holder in this.itemHolders)        
        {
            // ids collects the ids already used, so each holder gets a different item.
            int id = this.GetRandomId(ids);
            CollectionItem item = this.CreateCollectionItem(id);
            holder.AttachItem(item);
            ids.Add(id);
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so ids run from 0 to amountOfItems - 1, for
    /// example 0 to 29 with 30. ids must hold fewer than amountOfItems values, or no unused id
    /// exists and the loop keeps drawing.
    /// </summary>
    private int GetRandomId(List<int> ids)
    {
        int newId = 0;
        bool loop = true;

        while (loop)
        {
            newId = Random.Range(0, CollectionStep1.amountOfItems);

            // Check if the new id already exist and exit the loop if there doesn't exist.
            loop = ids.Contains(newId);
        }

        return newId;
    }

    private CollectionItem CreateCollectionItem(int id)
    {
        Debug.Log("Create collection item");

        CollectionItem item = (CollectionItem)Instantiate(this.collectionItemPrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
        item.Init(id);

        DispatchMessage("OnNewCollectionItemCreated", item);

        return item;
    }

    public void SetCollectionItemPrefab(CollectionItem collItem)
    {
        this.collectionItemPrefab = collItem;
    }

    private void OnItemTaken(ItemHolder holder)
    {
        this.SlideDown();

        DispatchMessage("OnItemTaken", holder);
    }
}
