/*
 * Runs the parents page. A home button pinned to the screen's right edge closes the page, and the
 * promotion, sound and music toggles mirror and update the settings held by the static connector.
 * Start loads the system language, places the close button, and sets each toggle from the
 * connector after registering this object to hear its changes. Sound and music changes also set
 * the matching audio volume to 1 or 0. The connector must be assigned before Start runs.
 */
using UnityEngine;

public class ParentsPageManager2 : DispatchingMonoBehaviour 
{
	public static IMainScreenOverlayConnector connector;
	
	private OptionToggleButton2 showPurchaseToggle;
	private OptionToggleButton2 showPromotionToggle;
	private OptionToggleButton2 soundToggle;
	private OptionToggleButton2 musicToggle;
	private ChoiceBox choiceBox;
	
	void Awake()
	{
		LanguageManager.Load(Application.systemLanguage);
	}
	
	void Start ()
	{
		LanguageManager.Load(Application.systemLanguage);
		PrepareCloseButton();
		this.showPromotionToggle = prepareToggle( "promotiontoggle", connector.GetShowPromotion() );
		this.soundToggle = prepareToggle( "soundtoggle", connector.GetSoundEnabled() );
		this.musicToggle = prepareToggle( "musictoggle", connector.GetMusicEnabled() );
	}
	
	private void PrepareCloseButton()
	{
		GameObject closeButton = transform.Find("HomeButton").gameObject;
		float closeButtonRightPosition = closeButton.collider.bounds.max.x;
		float screenRightPosition = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Camera.mainCamera.GetScreenWidth(),0,0)).x;
		// Moves the button by the gap between its collider's right edge and the screen's right
		// edge in world units. For example, a button edge at 4.2 and a screen edge at 5.0 shift
		// the button 0.8 to the right.
		float difference = screenRightPosition - closeButtonRightPosition;
		closeButton.transform.position += new Vector3(difference,0,0);
		closeButton.GetComponent<UnityInputDetectorBehaviour>().addExternalListener( this.gameObject );
	}
	
	private void OnTouch( UnityInputDetectorTouch touch )
	{
		connector.CloseParentsPage();
	}
	
	/// <summary>
	/// The toggle is found anywhere in the scene by name. It is set only after this object is
	/// registered, so a value that differs from the toggle's state reaches OnToggleButton and is
	/// written back to the connector, along with the volume.
	/// </summary>
	private OptionToggleButton2 prepareToggle( string goName, bool val)
	{
		OptionToggleButton2 toggle = GameObject.Find(goName).GetComponent<OptionToggleButton2>();
		toggle.addExternalListener( this.gameObject );
		toggle.toggle( val );
		
		return toggle;
	}
	
	void Update () 
	{
	}
	
	private void OnToggleButton(OptionToggleButton2 button)
	{
		if ( button == showPromotionToggle )
		{
			connector.SetShowPromotion( button.isOn() );
		}
		else if ( button == soundToggle )
		{
			connector.SetSoundEnabled( button.isOn() );
			AudioVolumeControl.SetSoundVolume( (button.isOn() ? 1 : 0) );
		}
		else if ( button == musicToggle )
		{
			connector.SetMusicEnabled( button.isOn() );
			AudioVolumeControl.SetMusicVolume( (button.isOn() ? 1 : 0) );
		}
	}
}
