using UnityEngine;

public class EndAnimalsDarkMask : DispatchingMonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Starts the mask animation from its first frame; OnFadedIn must be called from that animation
	/// to dispatch.
	/// </summary>
	public void FadeIn()
	{
		animation.SetToPercentageAndPlay( 0.0f );
	}
	
	void OnFadedIn()
	{
		DispatchMessage("OnDarkMaskFaded", this );	
	}
}
