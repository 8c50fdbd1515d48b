using UnityEngine;

public class MainScreenOverlay : DispatchingMonoBehaviour {
	/* the AppMaster property connector */
	public static IMainScreenOverlayConnector connector = null;
	
	/* reference to the ScreenPromotion */
	private ScreenPromotionScript2 screen;
	
	/* caching references to the buttons */
	private Transform parentButton = null;
	private Transform screenButton = null;
	
	private bool touchScreen = false;
	private PromotionScene promotionScene;
	private ParentLock parentLock;
	
	// Use this for initialization
	void Start () {
		//make sure that this window is closed when we start
		AnimationHelper.SetToPercentage(animation, 0.0f);
		/* initialize the Language Manager */
		LanguageManager.Load(Application.systemLanguage);
		
		/* get a reference to the Screen Promotion service */
		screen = UnityObjectHelper.FindObjectByType<ScreenPromotionScript2>();
		
		// caching the references to the buttons that we use
		parentButton = this.transform.Find("parentsbutton");
		// Registers this object so touches on the button reach OnTouch here.
		parentButton.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		
		screenButton = this.transform.Find("Screen");
		screenButton.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		
		/* setting the AppMaster connectors for parents page */
		ParentsPageManager2.connector = connector;
		
		promotionScene = UnityObjectHelper.FindObjectByType<PromotionScene>();
		
		parentLock = UnityObjectHelper.FindObjectByType<ParentLock>();
	}
	
	/// <summary>
	/// Touches while the lock is showing are ignored, so the button recorded below stays the one
	/// that opened the lock.
	/// </summary>
	private void OnTouch (UnityInputDetectorTouch touch) {
		/* if we are not in the middle of a parent lock */
		if (!parentLock.IsOnScreen()) {
			/* prepare and bring the parent lock */
			parentLock.BringParentLock(gameObject);
			
			/* check which button we touched */
			if (touch.source.transform == screenButton) {
				touchScreen = true;
			} else if (touch.source.transform ==  parentButton) {
				touchScreen = false;
			}
		}
	}
	/// <summary>
	/// Chooses by the button that opened the lock; a touch from neither button keeps the previous
	/// choice, which starts as the parents page.
	/// </summary>
	private void OnParentLockUnlocked () {
		/* if we touched the screen button, close the overlay and slide in the promotion */
		if (touchScreen) {
			/* close the screen */
			parentLock.HideWindow();
			promotionScene.SlideIn();
			
			/* if we touched the parent button, open the parent page */
		} else {
			connector.OpenParentsPage();
		}
	}
	/* one function to show the button bar - if animate=true gets called, the animation is played. If not, it's just shown.*/
	public void Show(bool animate) {
		// Looked up again on every call rather than relying on the reference from Start.
		screen = UnityObjectHelper.FindObjectByType<ScreenPromotionScript2>();
		/* if no animation, just show the screen */
		if (!animate) {
			// Jumps the overlay straight to its fully open state, the opposite of the zero set in
			// Start.
			AnimationHelper.SetToPercentage(animation, 1.0f);
			
			/* show the screen only if the level end promotion is due */
			if(connector.GetShowPromotion()) {
				
				screen.ShowScreen();
			}
			
			/* if animating, play the corresponding animation */
		} else {
			animation.Play();
			
			/* show the screen only if the level end promotion is due (the Animation will call the ScreenPromotion to set loading screen, load the preview texture, etc. */
			if(connector.GetShowPromotion()) {
				screen.PlayScreenAnimation();
			}
		}
	}
	
	/* called by the animation when the parent button should appear */
	private void OnParentButtonAnimation () {
		parentButton.FindChild("PopUpSound").audio.Play();
	}
}
