/*
 * Sequences the title screen: the animals slide in, then the airplane flies and lands, then the
 * logo pops, the play button slides in and the animals look up and jump. Each step starts from the
 * event dispatched by the step before it. Touching the play button slides it away, and its hidden
 * event loads the airport. The script also applies the saved sound settings, loads the main-screen
 * overlay scene in the background and handles the Android back button.
 */
using UnityEngine;

public class IntroScript : MonoBehaviour {

	public int crossPromoId;

	private PlayButtonScript playButton;
	private MainScreenOverlay overlay;
	private IntroAirplane introAirplane;
	private AndroidBackButton androidBackButton;
	private bool isInitialized;
	private IntroAnimalAnimator introAnimalAnimator;
	private Transform lookAtPoint;
	private tk2dSprite logoSprite;
	private AudioSource logoPopSound;

	// Use this for initialization
	void Awake () {
		introAnimalAnimator = GetComponentInChildren<IntroAnimalAnimator>();
		introAnimalAnimator.AddEventListener(gameObject);

		introAirplane = GetComponentInChildren<IntroAirplane>();
		introAirplane.AddEventListener(gameObject);
		
		androidBackButton = UnityObjectHelper.FindObjectByType<AndroidBackButton>();
		androidBackButton.AddEventListener(gameObject);
		
		Input.multiTouchEnabled = false;
		CrossPromotionScript2.gameId = crossPromoId;
		ApplySoundSettings();
		
		// The overlay scene loads additively and asynchronously, so it is not available yet;
		// LateUpdate polls for it.
		Application.LoadLevelAdditiveAsync("mainscreenoverlay");

		logoSprite = transform.Find("Logo").GetComponentInChildren<tk2dSprite>();
		// Starts at zero scale so EnlargeLogo can pop it in after the airplane lands.
		logoSprite.transform.localScale = Vector3.zero;
		logoPopSound = transform.Find("Logo").GetComponentInChildren<AudioSource>();
	}

	// Use this for initialization
	void Start () {
		playButton = GetComponentInChildren<PlayButtonScript>();
		playButton.AddEventListener(gameObject);

		MainScreenOverlay.connector = new AirportOverlayConnector();

		StartAnimations();
	}

	private void StartAnimations() {
		ShowAnimals();

	}
	
	private void ShowAnimals() {
		introAnimalAnimator.Show();
	}

	public void OnAnimalsShowed() {
		StartAirplaneAnimations();
	}
	
	public void StartAirplaneAnimations() {
		introAirplane.StartAnimations();
	}

	// Update is called once per frame
	void Update () {
	}

	private void LateUpdate() {
		// Searches each frame until the overlay from the async load exists, then shows it once and
		// stops searching.
		if(!isInitialized){
			TryInitialize();
		}
	}

	private void ApplySoundSettings() {
		bool isSoundEnabled = PersistentData.Get().soundEnabled;
		bool isMusicEnabled = PersistentData.Get().musicEnabled;
		
		// The saved flags map to full or zero volume only.
		AudioVolumeControl.SetSoundVolume(isSoundEnabled ? 1 : 0);
		AudioVolumeControl.SetMusicVolume(isMusicEnabled ? 1 : 0);

		MusicManager.SetClipNameSupplier(new MusicClipNameSupplier(AirportMusicSupplier.SupplyMusicClipForScene));
		MusicManager.StartMusicFor("intro");
	}

	private void TryInitialize() {
		overlay = UnityObjectHelper.FindObjectByType<MainScreenOverlay>();
		if(overlay != null) {
			overlay.Show(true);
			isInitialized = true;
		}
	}

	private void ShowPlayButton() {
		playButton.ShowButton();
	}

	private void OnPlayButtonHidden(PlayButtonScript playButton) {
		AirportLoader.LoadAirport();
	}
	
	private void OnPlayButtonShowed(PlayButtonScript playButton) {
		
	}

	private void EnlargeLogo() {

		iTweenParams tweenProperties = new iTweenParams();
		tweenProperties.scale = new Vector3(1f, 1f, 1f);
		tweenProperties.time = 0.5f;
		tweenProperties.easeType = iTween.EaseType.easeOutCubic;

		iTween.ScaleTo(logoSprite.gameObject, tweenProperties.ToHash());
	}

	private void DisableCrossPromotionScreen() {
	}

	private void OnAirplaneAnimationsFinished() {
		EnlargeLogo();
		// After landing, the logo scales to full size over 0.5 seconds, the play button starts
		// sliding in at 0.25 seconds and the animals start looking up at 1 second.
		Invoke("ShowPlayButton", 0.25f);
		logoPopSound.Play();
		Invoke("StartAnimalAnimations", 1f);
	}

	public void OnAnimalAnimationsDone(IntroAnimalAnimator animalAnimator) {
	}

	private void StartAnimalAnimations() {
		introAnimalAnimator.StartIntroAnimations();
	}




	private void OnAndroidBackButtonPressed() {
		// Both close attempts run before the check, so one press closes a promotion and a parent
		// lock that are open together. The app quits only when neither was open.
		bool didClosePromotionScene = TryClosePromotionScene();
		bool didCloseParentLock = TryCloseParentLock();

		
		if(!didClosePromotionScene && !didCloseParentLock) {
			Application.Quit();
		}
	}
	
	private bool TryClosePromotionScene() {
		bool closed = false;
		
		PromotionScene promotionScene = UnityObjectHelper.FindObjectByType<PromotionScene>();
		if(promotionScene != null && promotionScene.IsOnScreen()) {
			promotionScene.SlideOut();
			closed = true;
		}

		Debug.Log("TryClosePromotionScene ----- " + closed);
		return closed;
	}
	
	private bool TryCloseParentLock() {

		bool closed = false;
		
		ParentLock parentLock = UnityObjectHelper.FindObjectByType<ParentLock>();
		if(parentLock != null && parentLock.IsOnScreen()) {
			parentLock.HideWindow();
			closed = true;
		}
		Debug.Log("TryCloseParentLock ----- " + closed);
		return closed;
	}
	
	private void FixScreenRotation() {
		// Leaves portrait first, then allows autorotation only between the two landscape
		// orientations.
		if(Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}

		
		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToPortrait = false;

	}
}
