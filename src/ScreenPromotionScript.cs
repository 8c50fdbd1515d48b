/*
 * Fills a promotion screen from the scene's CrossPromotionScript and plays its show animation once
 * content is ready. The animation starts rewound, and a loading sprite plays until the promotion
 * source reports it has loaded. Update then writes any custom text for the system language into
 * every child text mesh and sets the promotional image, or destroys the whole object if there is
 * no image. PlayScreenAnimation and ShowScreen only record a wait state, which Update serves as
 * soon as the screen is loaded. Touching the screen opens the promotional link, if there is one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenPromotionScript : MonoBehaviour
{
	private CrossPromotionScript crossPromotionScript;
	private WaitState waitState = WaitState.None;
	private enum ScreenState
	{
		SCREENEMPTY,
		SCREENFULL
	}
	
	private ScreenState state;
	private enum WaitState
	{
		None,
		WaitForLoadAndAnimate,
		WaitForLoadAndShowImmediately
	}
	
	void Awake ()
	{
		AnimationHelper.SetToPercentage( animation, 0f );
	}
	
	void Start ()
	{
		state = ScreenState.SCREENEMPTY;
		crossPromotionScript = ( CrossPromotionScript )FindObjectOfType( typeof(CrossPromotionScript) );
		LoadingAnimation( true );
	}
	
	void Update ()
	{
		// Loading runs once. Setting the image moves the state to SCREENFULL, which stops this
		// branch; a missing image destroys the object instead.
		if ( crossPromotionScript != null && crossPromotionScript.hasLoaded && state == ScreenState.SCREENEMPTY )
		{
			LoadCustomText();
			LoadImage();
		}
		
		if ( IsLoaded() )
		{
			switch ( waitState )
			{
			case WaitState.WaitForLoadAndAnimate:
				// Starts from percentage 0, so the whole animation plays; the other case starts at
				// 1, the end state.
				AnimationHelper.SetToPercentageAndPlay( animation, 0f );
				waitState = WaitState.None;
				break;
				
			case WaitState.WaitForLoadAndShowImmediately:
				AnimationHelper.SetToPercentageAndPlay( animation, 1f );
				waitState = WaitState.None;
				break;
			}
		}
	}
	
	void OnTouch( UnityInputDetectorTouch t )
	{
		string link = string.Empty;
		
		if ( crossPromotionScript != null )
		{
			link = crossPromotionScript.GetPromotionalLink();
		}
		
		// Nothing opens when there is no promotion source or the link it returns is null or empty.
		if ( link != null && link != string.Empty )
		{
			Debug.Log( "Display Link: " + link );
			Application.OpenURL( link );
		}
	}
	
	private void LoadCustomText()
	{
		string customText = crossPromotionScript.GetCustomTextForLanguage( Application.systemLanguage );
		if ( customText != null && customText.Length > 0 )
		{
			List<tk2dTextMesh> textList = new List<tk2dTextMesh>( this.GetComponentsInChildren<tk2dTextMesh>() );
			foreach ( tk2dTextMesh text in textList )
			{
				text.text = customText;
				text.Commit();
			}
		}
	}
	
	private void LoadImage()
	{
		Texture2D texture = crossPromotionScript.GetPromotionalTexture();
		
		if ( texture != null )
		{
			// The child is looked up by a path under this object's name, so the child must be
			// named PromotionalImage.
			GameObject plane = GameObject.Find( this.name + "/PromotionalImage" );
			plane.renderer.sharedMaterial.mainTexture = texture;
			LoadingAnimation( false );
			plane.renderer.enabled = true;
			this.state = ScreenState.SCREENFULL;
		}
		else
		{
			Destroy( gameObject );
		}
	}
	
	private void LoadingAnimation( bool turnOn )
	{
		GameObject loadingSprite = GameObject.Find( this.name + "/LoadingImage" );
		if ( turnOn )
		{
			Debug.Log( "PlayAnimation" );
			loadingSprite.renderer.enabled = true;
			loadingSprite.GetComponent<tk2dAnimatedSprite>().Play();
		}
		else
		{
			Debug.Log( "StopAnimation" );
			loadingSprite.renderer.enabled = false;
		}
	}
	
	public bool IsLoaded()
	{
		return state == ScreenState.SCREENFULL;
	}
	
	public void PlayScreenAnimation()
	{
		waitState = WaitState.WaitForLoadAndAnimate;
	}
	
	public void ShowScreen()
	{
		// A screen that is already loaded when asked jumps to its end state. Otherwise Update
		// animates it in once loading completes.
		if ( IsLoaded() )
		{
			waitState = WaitState.WaitForLoadAndShowImmediately;
		}
		else
		{
			waitState = WaitState.WaitForLoadAndAnimate;
		}
	}
}
