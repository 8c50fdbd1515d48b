using UnityEngine;

/// <summary>
/// Skeleton image for one animal type, hidden until Show is called.
/// </summary>
public class AnimalSkeleton : MonoBehaviour {
	
	private Renderer skeletonRenderer;
	
	public AnimalType animalType;
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Hidden in Awake, not Start, so it is never seen for a frame before Start runs.
	/// </summary>
	void Awake(){
		this.skeletonRenderer = this.GetComponentInChildren<Renderer>();
		this.Hide ();
	}
	
	public void Show(){
		this.skeletonRenderer.enabled = true;
	}
	
	public void Hide(){
		this.skeletonRenderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
