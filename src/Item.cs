/*
 * Luggage piece that a MazeAnimal can want and collect. Awake finds the child "Lights" and shrinks
 * it to zero. ShowLights grows it, starts an endless z-rotation named LightRotation and dispatches
 * OnItemHighlighted. PrepareForDestroy stops that rotation by its name.
 */
using UnityEngine;

public class Item : DispatchingMonoBehaviour
{
	public ItemType id;
	private MazeAnimal owner;
	Transform lights;
	#region Unity events
	void Awake()
	{
		lights = transform.FindChild("Lights");
		lights.localScale = Vector3.zero;
	}
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	#endregion
	public MazeAnimal Owner
	{
		get{return owner;}
		set{owner = value;}
	}
	
	#region Event handlers
	void OnUnhighlight(Item item)
	{
		// Maze rebroadcasts each highlight to all registered items, so every item of another type
		// hides its lights while items of the same type keep them on.
		if(item.id != id)
			HideLights();
	}
	#endregion
	
	public void PrepareForDestroy()
	{
		iTween.StopByName(lights.gameObject, "LightRotation");
	}
	
	public void ShowLights()
	{
		iTween.ScaleTo(lights.gameObject, new Vector3(0.25f, 0.25f, 0.25f), 1f);
		RotateLights();
		DispatchMessage("OnItemHighlighted", this);
	}
	
	public void HideLights()
	{
		iTween.ScaleTo(lights.gameObject, new Vector3(0, 0, 0), 1f);
	}
	
	void RotateLights()
	{
		iTweenParams tweenparams = new iTweenParams();
		tweenparams.name = "LightRotation";
		tweenparams.isLocal = true;
		tweenparams.amount = new Vector3(0, 0, 1);
		tweenparams.time = 4f;
		tweenparams.loopType = iTween.LoopType.loop;
	
		iTween.RotateBy(lights.gameObject, tweenparams.ToHash());
	}
	
	public enum ItemType
	{
		suitcaseBlue,
		suitcaseGreen,
		suitcasePurple,
		bagBug,
		bagYellow,
		bagBlue,
		bagSport,
		luggage
	}
}
