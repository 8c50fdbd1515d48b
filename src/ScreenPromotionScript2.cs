/*
 * Shows a cross-promotion screen fed by the scene's CrossPromotionScript2, with a loading sprite
 * running until the promotional image arrives. Once the source reports it has loaded, Update sets
 * the image, or destroys the object if there is none. Update then serves any show request recorded
 * by PlayScreenAnimation or ShowScreen. Serving a request writes the "moreapps" text for the
 * system language into every child text mesh, multi-font or plain, and plays the animation from
 * its start or its end. OnScreenAnimation plays the audio on the PopUpSound child.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenPromotionScript2 : MonoBehaviour
{
	private CrossPromotionScript2 crossPromotionScript;
	private MainScreenOverlay overlay;
	private WaitState waitState = WaitState.None;
	public GameObject promoWebViewPrefab;
	
	private enum ScreenState
	{
		SCREENEMPTY,
		SCREENFULL
	}
	
	/// <summary>
	/// Start never sets this, so it begins as SCREENEMPTY, the enum's first value.
	/// </summary>
	private ScreenState state;
	
	private enum WaitState
	{
		None,
		WaitForLoadAndAnimate,
		WaitForLoadAndShowImmediately
	}
	
	private PromotionScene promotionScene;
	
	void Awake ()
	{
		AnimationHelper.SetToPercentage( animation, 0f );
	}
	
	void Start ()
	{
		crossPromotionScript = ( CrossPromotionScript2 )FindObjectOfType( typeof (CrossPromotionScript2) );
		promotionScene = UnityObjectHelper.FindObjectByType<PromotionScene>();
		LoadingAnimation( true );
	}
	
	void Update ()
	{
		// Runs once: loading the image sets SCREENFULL, and a missing image destroys the object.
		if ( crossPromotionScript != null && crossPromotionScript.hasLoaded && state == ScreenState.SCREENEMPTY )
		{
			LoadImage();
		}
		
		if ( IsLoaded() )
		{
			switch ( waitState )
			{
			case WaitState.WaitForLoadAndAnimate:
				// Text is written here, on each request that is served, not when the image loads.
				LoadCustomText();
				AnimationHelper.SetToPercentageAndPlay( animation, 0f );
				waitState = WaitState.None;
				break;
				
			case WaitState.WaitForLoadAndShowImmediately:
				LoadCustomText();
				AnimationHelper.SetToPercentageAndPlay( animation, 1f );
				waitState = WaitState.None;
				break;
			}
		}
	}
	
	void OnTouch( UnityInputDetectorTouch t )
	{
	}
	
	private void LoadCustomText()
	{
		string customText = CrossPromotionScript2.GetCustomTextForLanguage( Application.systemLanguage, "moreapps" );
		if ( customText != null && customText.Length > 0 )
		{
			List<tk2dMultiFontTextMesh> textList = new List<tk2dMultiFontTextMesh>( this.GetComponentsInChildren<tk2dMultiFontTextMesh>() );
			foreach ( tk2dMultiFontTextMesh text in textList )
			{
				text.text = customText;
				text.Commit();
			}
			
			List<tk2dTextMesh> normalTextList = new List<tk2dTextMesh>( this.GetComponentsInChildren<tk2dTextMesh>() );
			foreach ( tk2dTextMesh text in normalTextList )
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
			GameObject plane = GameObject.Find( this.name + "/PromotionalImage" );
			// The plane must carry a TexturePlane component, or the next call throws. The plane is
			// updated before the texture is assigned.
			TexturePlane tp = plane.GetComponent<TexturePlane>();
			tp.UpdateNow();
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
		// This asks the source directly rather than using IsLoaded. A texture that exists before
		// Update has applied it still requests the immediate show, and Update waits for SCREENFULL
		// either way.
		if ( crossPromotionScript.GetPromotionalTexture() != null )
		{
			waitState = WaitState.WaitForLoadAndShowImmediately;
		}
		else
		{
			waitState = WaitState.WaitForLoadAndAnimate;
		}
	}
	
	void OnScreenAnimation()
	{
		transform.FindChild( "PopUpSound" ).audio.Play();
	}
}
