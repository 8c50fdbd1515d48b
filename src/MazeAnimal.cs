/*
 * Drives one animal. It waits idle until its MazePathLine reports a finished path, walks its
 * container along the path points, and collects the matching item when AnimalTrigger reports
 * contact. Update runs a state machine in which walkIn and walkOut last one frame each, switching
 * the animation and walking sound. Retrieval sets the happy state, detaches from the path line and
 * tweens the item to the particle emitter; timed Invoke calls then emit particles, fade everything
 * and remove this component. Init must run first, since it sets the container, reminder and path
 * line that the other methods use.
 */
using UnityEngine;
using System.Collections.Generic;

public class MazeAnimal : DispatchingMonoBehaviour
{
	AnimalStates state;	
	Transform container;
	MazePathLine pathline;
	
	Item item;
	ItemReminder reminder;

	Animation animation;
	ParticleEmitter emitter;

	AirportAnimal airportscript;
	
	AudioSource walking;
	#region Editor preferences
	public AnimalType animalType;
	public float scaleFactor;
	public float speed;
	#endregion
	Transform feet;
	Transform head;
	#region Unity events
	void Awake()
	{
		emitter = GetComponentInChildren<ParticleEmitter>();
		walking = transform.FindChild("Sounds/WalkSound").GetComponent<AudioSource>();
		feet = transform.Find("rigidbody/feet");
		head = transform.Find("rigidbody/head");
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{
		switch(state)
		{
			case AnimalStates.walkOut:
				Idle();
				break;
			case AnimalStates.walk:
				FollowPathline(pathline.GetPath);
				break;
			case AnimalStates.walkIn:
				StopIdle();
				break;
		}
	}
	#endregion
	#region Event handlers
	void OnPathlineReady()
	{
		state = AnimalStates.walkIn;
	}
	
	void OnPathlineCanceled()
	{
		state = AnimalStates.walkOut;
		reminder.Unhide();
	}
	
	void OnMazePathLineTouched()
	{
		DispatchMessage("OnDrawPathLineStarted", this);
	}
	
	void OnMazePathLineEnded()
	{
		DispatchMessage("OnDrawPathLineEnded", this);
	}
	#endregion
	public void Init(Transform container)
	{
		this.container = container;
		
		animation = container.animation;
		state = AnimalStates.idle;
		
		reminder = transform.parent.Find("Reminder").GetComponent<ItemReminder>();
		reminder.transform.position = transform.Find("reminderPoint").position;
		
		pathline = GetComponent<MazePathLine>();
		// Unset or non-positive speeds fall back to 0.1 units per second.
		speed = speed <= 0 ? 0.1f : speed;
		pathline.AddEventListener(gameObject);
		
		airportscript = GetComponent<AirportAnimal>();
	}
	
	public void SwitchColliders(bool state)
	{
		collider.enabled = state;
		GetComponentInChildren<AnimalTrigger>().collider.enabled = state;
	}
	
	/// <summary>
	/// Records the item, makes this animal its owner and shows its type on the reminder; returns
	/// false for null.
	/// </summary>
	public bool WantItem(Item item)
	{
		if(item != null)
		{
			this.item = item;
			this.item.Owner = this;
			
			reminder.SetSprite(item.id);
		}
		else
			return false;
		
		return true;
	}
	
	void FollowPathline(List<Vector3> path)
	{
		if(path.Count > 0)
		{
			// Moves at most speed * deltaTime per frame, for example 0.1 * 0.02 = 0.002 units, and
			// lands exactly on the point when it is closer than that.
			Vector3 v = Vector3.MoveTowards(container.position, path[0], speed * Time.deltaTime);
			container.position = v;
			if(Mathf.Approximately(Vector3.Distance(v, path[0]), 0))
			{
				// A reached point is dropped and the remaining line redrawn, so the list shrinks
				// until it is empty and walkOut follows.
				path.RemoveAt(0);
				pathline.ReverseDrawLine(path);
			}
		}
		else
		{
			state = AnimalStates.walkOut;
			pathline.ClearLine();
		}
	}
	
	public void Idle()
	{
		state = AnimalStates.idle;
		AnimationHelper.SetToEnd(animation);
		walking.Stop();
		DispatchMessage("OnAnimalStopWalking", this);
	}
	
	void StopIdle()
	{
		state = AnimalStates.walk;
		animation.Play();
		walking.Play();
		DispatchMessage("OnAnimalStartWalking", this);
	}
	
	public Item Item
	{
		get{return item;}
	}
	
	#region HitDection
	/// <summary>
	/// A head contact counts only for the wanted item type, and only when no Wall-layer collider
	/// lies on the vertical ray from the feet up to head height.
	/// </summary>
	public bool CheckItemAtHead(Item item)
	{
		if(item.id == this.item.id)
		{
			Ray ray = new Ray(feet.position, Vector3.up);
			if(!Physics.Raycast(ray, Vector3.Distance(feet.position, head.position), 1 << LayerMask.NameToLayer("Wall")))
			{
				RetrieveItem();
				return true;
			}
		}
		return false;
	}
	
	public bool CheckItemAtFeet(Item item)
	{
		if(item.id == this.item.id)
		{
			RetrieveItem();
			return true;
		}
		return false;
	}
	#endregion
	void RetrieveItem()
	{
		// Disabling the item's collider and leaving the path line's listeners keep further
		// triggers and path events from changing the happy state.
		item.collider.enabled = false;
		state = AnimalStates.happy;
		walking.Stop();
		TakeItem();
		ScaleDownItem();
		
		airportscript.ShowHappyAnimalForPeriod(4f);
		
		pathline.RemoveEventListener(gameObject);
		pathline.ClearLine();
		
		AnimationHelper.SetToEnd(animation);
		pathline.enabled = false;
		
		item.HideLights();
		item.PrepareForDestroy();
		
		DispatchMessage("OnItemFound", null);
	}
	
	void TakeItem()
	{
		item.transform.position += new Vector3(0, 0, -1);
		iTweenParams tweenparams = new iTweenParams();
		tweenparams.position = emitter.transform.position;
		tweenparams.time = 1f;
		tweenparams.easeType = iTween.EaseType.easeInOutCubic;
		
		
		iTween.MoveTo(item.gameObject, tweenparams.ToHash());
		// OnItemTaken fires when the 1 s move ends, and it waits another second before Dispose.
		Invoke("OnItemTaken", tweenparams.time);
	}
	
	void ScaleDownItem()
	{
		iTweenParams tweenparams = new iTweenParams();
		tweenparams.scale = new Vector3(0.8f, 0.8f, 1);
		tweenparams.time = 1f;
		tweenparams.easeType = iTween.EaseType.easeInOutCubic;
		
		iTween.ScaleTo(item.gameObject, tweenparams.ToHash());
	}
	
	void OnItemTaken()
	{
		emitter.particleEmitter.Emit();
		
		Invoke("Dispose", 1f);
	}
	
	void Dispose()
	{
		float t = 1;
		airportscript.FadeOut(1);
		iTween.ColorTo(item.gameObject, new Color(1, 1, 1, 0), t);
		iTween.ColorTo(reminder.gameObject, new Color(1, 1, 1, 0), t);
		iTween.ColorTo(transform.FindChild("Shadow").gameObject, new Color(1, 1, 1, 0), t);
		
		// Removes only this component; the one-second colour fades on the item, reminder and
		// shadow run on their own objects.
		Destroy(this);
	}
	
	void PathConnectedToItem()
	{
		reminder.Hide();
	}
	
	enum AnimalStates
	{
		idle,
		walkIn,
		walk,
		walkOut,
		happy
	}
}
