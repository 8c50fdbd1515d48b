/*
 * Implements the overlay connector by keeping the promotion, sound and music flags in static
 * fields, so every instance shares them. Promotion and sound start on and music starts off.
 * Opening and closing the parents page do nothing.
 */
using UnityEngine;

public class TestMainScreenOverlayConnector : IMainScreenOverlayConnector 
{
	#region IMainScreenOverlayConnector implementation
	public bool GetShowPromotion ()
	{
		return showPromotion;
	}
	
	public bool GetSoundEnabled ()
	{
		return sound;
	}
	
	public bool GetMusicEnabled ()
	{
		return music;
	}
	
	public void SetShowPromotion (bool on)
	{
		showPromotion = on;
	}
	
	public void SetSoundEnabled (bool on)
	{
		sound = on;
	}
	
	public void SetMusicEnabled (bool on)
	{
		music = on;
	}

	public void CloseParentsPage ()
	{
	}
		
	public void OpenParentsPage ()
	{
	}
	
	#endregion
	
	private static bool showPromotion = true;
	private static bool sound = true;
	private static bool music;
}
