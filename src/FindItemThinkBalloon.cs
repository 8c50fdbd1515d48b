/*
 * A thought balloon pinned to an animal's head that shows an item's sprite in a slot sized by the
 * item type. Show plays the animation from the start. OnBalloonAppear then freezes it at speed 0
 * and marks it appeared. Hide resumes playback only after that point, so a Hide before the balloon
 * has appeared has no effect.
 */
using UnityEngine;

public class FindItemThinkBalloon : MonoBehaviour
{

    private bool appeared;
    private tk2dSprite smallItemSprite;
    private tk2dSprite normalItemSprite;
    private tk2dSprite bigItemSprite;

    // Use this for initialization
    void Start()
    {
        AnimationHelper.SetToPercentage(animation, 0);
        smallItemSprite = transform.Find("thinkItem/smallSprite").GetComponent<tk2dSprite>();
        normalItemSprite = transform.Find("thinkItem/normalSprite").GetComponent<tk2dSprite>();
        bigItemSprite = transform.Find("thinkItem/bigSprite").GetComponent<tk2dSprite>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void AttachToAnimal(AirportAnimal animal)
    {
        Transform balloonParent = animal.GetHeadPoint();
        Transform balloonOrigin = transform.Find("bottomPoint");
        transform.parent = balloonParent;
        // Offsets the balloon so its bottomPoint sits on the head point, assuming unit scale. For
        // example, a bottomPoint at local (0, -1.5, 0) places the balloon at (0, 1.5, 0).
        transform.localPosition = Vector3.zero - balloonOrigin.localPosition;
    }

    public void SetThinkingSprite(ItemBehaviour item)
    {
        tk2dSprite sprite = item.GetComponentInChildren<tk2dSprite>();
        smallItemSprite.renderer.enabled = false;
        normalItemSprite.renderer.enabled = false;
        bigItemSprite.renderer.enabled = false;
        // Any type other than Normal or Big uses the small slot. All three slots are hidden first,
        // so only one stays visible.
        tk2dSprite chosenSprite = smallItemSprite;
        if (item.type == FindItemType.Normal)
        {
            chosenSprite = normalItemSprite;
        }
        else if (item.type == FindItemType.Big)
        {
            chosenSprite = bigItemSprite;
        }
        chosenSprite.renderer.enabled = true;
        // The slot takes the item's sprite id, so it shows the same image at the slot's size.
        chosenSprite.spriteId = sprite.spriteId;
    }

    public void Show()
    {
        AnimationHelper.SetToPercentageAndPlay(animation, 0f);
    }

    public void Hide()
    {
        if (appeared)
        {
            AnimationHelper.SetPlaySpeed(animation, 1f);
        }
    }

    void OnBalloonAppear()
    {
        AnimationHelper.SetPlaySpeed(animation, 0);
        appeared = true;
    }
}
