/*
 * Drives an animal's face, helmet animation and happy sound. Initialize runs once, guarded by
 * isInitialized, so Start and outside callers can both call it. It finds the parts under "Head"
 * and then shows the normal face, which also starts the helmet animation. ShowHappyAnimalForPeriod
 * plays the sound and switches to the happy mouth and eyes. It dispatches "OnAnimalHappy" and
 * schedules ShowNormalAnimal to switch back after the period. Mouth and eyes only change when
 * their happy sprites exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class AircraftAnimal : DispatchingMonoBehaviour {

	public AnimalType animalType;
	/// <summary>
	/// Guard that keeps the child lookups from running a second time when Initialize is called both
	/// from outside and from Start.
	/// </summary>
	bool isInitialized;
	Transform head;
	tk2dSprite happyEyes;
	tk2dSprite normalEyes;
	tk2dSprite happyMouth;
	tk2dSprite normalMouth;
	List<tk2dAnimatedSprite> helmetAnimations;
	/// <summary>
	/// True only when a happyeyes child was found, so TryToggleHappyEyes never touches a null
	/// happyEyes.
	/// </summary>
	bool canToggleEyes;
	bool canToggleMouth;
	AudioSource happySound;
	// Use this for initialization
	void Start ()
	{
		Initialize ();
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	public void Initialize ()
	{
		if (!isInitialized)
		{
			// The Find methods below all search under head, so it must be assigned first.
			head = transform.Find ("Head");			
			FindHelmetAnimation ();
			FindMouth ();
			FindEyes ();
			// A "HappySound" child is required: if Find returns null, GetComponent throws a
			// NullReferenceException.
			happySound = transform.Find ("HappySound").GetComponent<AudioSource> ();
			ShowNormalAnimal ();
			isInitialized = true;
		}
	}
	void FindMouth ()
	{
		// Unity objects convert to false when Find returns null, so the happy mouth is optional.
		if (head.Find ("Mouth/happymouth"))
		{
			canToggleMouth = true;
			happyMouth = head.Find ("Mouth/happymouth").GetComponent<tk2dSprite> ();
		}
		// normalmouth is required even when there is no happy mouth.
		normalMouth = head.Find ("Mouth/normalmouth").GetComponent<tk2dSprite> ();
	}
	void FindHelmetAnimation ()
	{
		// When both checks pass, every tk2dAnimatedSprite under Helmet is collected; otherwise
		// helmetAnimations stays null.
		if(head.Find ("Helmet") && head.Find ("Helmet/HelmetAnimation"))
		{
			helmetAnimations = new List<tk2dAnimatedSprite>(head.Find ("Helmet").GetComponentsInChildren<tk2dAnimatedSprite> ());
		}
	}
	void FindEyes()
    {
        // Eyes are optional; without them both eye fields stay null and canToggleEyes stays false.
        if (head.Find("Eyes"))
        {
            if (head.Find("Eyes/happyeyes"))
            {
                canToggleEyes = true;
                happyEyes = head.Find("Eyes/happyeyes").GetComponent<tk2dSprite>();
            }
			normalEyes = head.Find("Eyes/normaleyes").GetComponent<tk2dSprite>();
		}
	}


	public void PlayHelmetAnimation()
	{
		ToggleHelmetAnimations (true);		
	}
	public void StopHelmetAnimation()
	{
		ToggleHelmetAnimations (false);	
	}

	public void ShowHappyAnimalForPeriod(float period)
	{		
		happySound.Play();
		// Cancelling the pending revert restarts the timer, e.g. calls with period 2 at t=0 and
		// t=1 revert at t=3, not t=2.
		CancelInvoke("ShowNormalAnimal");
		TryToggleMouth (true);
		TryToggleHappyEyes (true);
		DispatchMessage ("OnAnimalHappy",null);
		// Invoke calls the method by name, so this string must match ShowNormalAnimal.
		Invoke ("ShowNormalAnimal",period);
	}
	void ShowNormalAnimal ()
	{
		PlayHelmetAnimation ();
		TryToggleHappyEyes (false);
		TryToggleMouth (false);
	}
	
	void TryToggleHappyEyes (bool showHappy)
	{
		if (canToggleEyes) 
		{
			// The happy and normal renderers are always set opposite, so exactly one pair of eyes
			// shows.
			happyEyes.renderer.enabled = showHappy;		
			normalEyes.renderer.enabled = !showHappy;		
		}
	}
	void ToggleHelmetAnimations(bool show)
	{
		// Null when the animal has no helmet, in which case play and stop do nothing.
		if(helmetAnimations != null)
		{
			if(show)
			{
				helmetAnimations.ForEach(helmetAnim => helmetAnim.Play());
			}
			else
			{			
				helmetAnimations.ForEach(helmetAnim => helmetAnim.Stop());
			}
		}
	}
	void TryToggleMouth(bool show)
	{
		if(canToggleMouth)
		{
			normalMouth.renderer.enabled = !show;		
			happyMouth.renderer.enabled = show;		 
		}
	}
}
