/*
 * Runs one draggable item in a find-the-item mini game. Start links it to the mini game root and
 * its child collider, saves its start position and then shows it. A touch brings it to the front,
 * drives the Drag component and dispatches "OnTouchItem" and then "OnItemSelected" with the item.
 * The public methods hide, shake, highlight, rescale or reset the item.
 */
using UnityEngine;

public class ItemBehaviour : DispatchingMonoBehaviour {
    public FindItemType type;
    public bool findMe;
    private tk2dSprite sprite;
    private Drag drag;
    private FindItemCollider itemCollider;

    private bool isTouched;
    private float mostForwardZ;

    private Vector3 initialPosition;

	void Awake () {
        // Scale stays zero until Start has finished setup, so the item is invisible before then.
        this.transform.localScale = Vector3.zero;

        sprite = GetComponentInChildren<tk2dSprite>();
	}

    void Start() {
        // subscribe to root of the mini game
        GameObject root = UnityObjectHelper.FindObjectByType<Minigame11Step1>().gameObject;
        this.AddEventListener(root);

        itemCollider = GetComponentInChildren<FindItemCollider>();
        itemCollider.AddEventListener(gameObject);

        drag = GetComponent<Drag>();

        // get the z that puts a touched item in front of everything else
        mostForwardZ = UnityObjectHelper.FindObjectByType<FindItemMostForwardZ>().transform.position.z;

        // save position
        initialPosition = transform.position;

        this.transform.localScale = Vector3.one;
    }
	
	void Update () {
	
	}

    void OnTouchStart() {
        // Only z changes, so the item draws in front of the others while x and y stay where they
        // are.
        this.transform.position = Vector3Helper.ModifyZ(transform.position, mostForwardZ);
        drag.StartDragging();
        DispatchMessage("OnTouchItem", this);
    }

    void OnTouchEnd() {
        // Selection is dispatched while the drag is still active.
        DispatchMessage("OnItemSelected", this);
        drag.StopDragging();
    }

    public void MoveBackToInitialPosition() {
        transform.position = initialPosition;
    }

    public void ToggleOn(bool toggle) {
        sprite.renderer.enabled = toggle;
        collider.enabled = toggle;
    }

    public int GetSpriteId() {
        return sprite.spriteId;
    }

    public void Shake() {
        // A shake is skipped while any clip plays, so repeated calls don't restart it; Hightlight
        // does no such check.
        if (!animation.isPlaying) {
            animation.Play("shakeitem");
        }
    }

    public void Hightlight() {
        animation.Play("highlightitem");
    }

    public void Shrink() {
        
        iTweenParams tweenParams = new iTweenParams();
        tweenParams.scale = Vector3.zero;
        tweenParams.time = 0.1f;
        // Random delays of 0 to 0.2 s here and 0 to 0.3 s in ScaleToNormal stagger items that
        // animate together.
        tweenParams.delay = Random.Range(0f,0.2f);
        tweenParams.easeType = iTween.EaseType.easeInQuad;
        iTween.ScaleTo(gameObject, tweenParams.ToHash());
    }

    public void ScaleToNormal() {
        iTweenParams tweenParams = new iTweenParams();
        tweenParams.scale = Vector3.one;
        tweenParams.time = 0.3f;
        tweenParams.delay = Random.Range(0f,0.3f);
        tweenParams.easeType = iTween.EaseType.easeOutQuad;
        
        iTween.ScaleTo(gameObject, tweenParams.ToHash());        
    }

    public void DisableCollider() {
        this.itemCollider.collider.enabled = false;
    }

    public void MoveItemColliderForward(float z) {
        Debug.Log("move collider forward");
        this.itemCollider.transform.position = Vector3Helper.ModifyZ(itemCollider.transform.position, z);
    }
}
