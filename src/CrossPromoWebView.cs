/*
 * Shows a promotional web page as an overlay: its child camera takes exclusive input, an entry
 * animation plays, and when the animation ends the native web view is shown and loaded with
 * pageURL. Tapping the close button hides the web view, destroys the overlay and releases the
 * input camera.
 */
using UnityEngine;
using System;

public class CrossPromoWebView : MonoBehaviour
{
	/// <summary>
	/// Holds the first overlay; Unity's null check reports a destroyed object as null, so a new
	/// overlay can register after the last one was closed.
	/// </summary>
	private static CrossPromoWebView activeInstance;
	
	public static string pageURL = string.Empty;
	
	private static bool installed = false;
	
	public int topOffset = 1;
	
	private bool allEnabled = false;
	
	private Renderer[] renderers;

	private void Awake()
	{
		if (CrossPromoWebView.activeInstance != null)
		{
			// The second overlay goes whole, with its camera and renderers.
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			CrossPromoWebView.activeInstance = this;
		}
	}
	
	private void Start()
	{
		Camera exclusiveCamera = base.GetComponentInChildren<Camera>();
		UnityInputDetectorBehaviour.SetExclusiveCamera(exclusiveCamera);
		UnityInputDetectorBehaviour closeButton = this.transform.Find("closebutton").GetComponent<UnityInputDetectorBehaviour>();
		float buttonRightX = closeButton.collider.bounds.max.x;
		// Shifts the close button so its right edge lands on the screen's right edge in world
		// space.
		float screenRightX = exclusiveCamera.ScreenToWorldPoint(new Vector3(exclusiveCamera.GetScreenWidth(), 0f, 0f)).x;
		float shift = screenRightX - buttonRightX;
		closeButton.transform.position += new Vector3(shift, 0f, 0f);
		// Moves the whole overlay; the child camera moves with it, so what that camera shows keeps
		// its layout.
		this.transform.position = new Vector3(99999f, 99999f, 0f);
		base.animation.Play();
		// Sampling applies the animation's current pose at once, before the texture planes
		// refresh.
		base.animation.Sample();
		TexturePlane[] texturePlanes = base.GetComponentsInChildren<TexturePlane>();
		foreach (TexturePlane texturePlane in texturePlanes)
		{
			texturePlane.UpdateNow();
		}
	}
	
	private void OnApplicationPause(bool pause)
	{
		if (!pause)
		{
			// Reloads the page on resume.
			WebMediator.LoadUrl(CrossPromoWebView.pageURL);
		}
	}
	
	private void EnableAll()
	{
		UnityInputDetectorBehaviour closeButton = this.transform.Find("closebutton").GetComponent<UnityInputDetectorBehaviour>();
		closeButton.addExternalListener(base.gameObject);
		Vector3 min = base.collider.bounds.min;
		Camera webCamera = base.GetComponentInChildren<Camera>();
		Vector3 screenMin = webCamera.WorldToScreenPoint(min);
		// Install and margin setup run only while installed is false; topOffset doubles on one
		// device generation.
		if (!CrossPromoWebView.installed)
		{
			if (iPhoneSettings.generation == iPhoneGeneration.iPad3Gen)
			{
				this.topOffset *= 2;
			}
			WebMediator.Install();
			WebMediator.SetMargin(0, this.topOffset, 0, 0);
		}
		WebMediator.Show();
		WebMediator.LoadUrl(CrossPromoWebView.pageURL);
		Debug.Log("WebView showing pageURL: " + CrossPromoWebView.pageURL);
	}
	
	private void OnTouch(UnityInputDetectorTouch touch)
	{
		// Receives close-button taps through the external listener added in EnableAll.
		WebMediator.Hide();
		UnityEngine.Object.Destroy(base.gameObject);
		UnityInputDetectorBehaviour.SetExclusiveCamera(null);
	}
	
	private void Update()
	{
		// EnableAll runs once, on the first frame the entry animation is no longer playing.
		if (!this.allEnabled && !base.animation.isPlaying)
		{
			this.allEnabled = true;
			this.EnableAll();
		}
	}
}
