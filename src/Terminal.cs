/*
 * A landing terminal for one aircraftType that exposes its child path points and plays light and
 * spark effects. Start looks up the children named Lights, EndPoint, StartPoint, MiddlePoint,
 * PoofSparks and HighLightSpark. HighLight starts the highlight sparks and the light animations,
 * and StopHighLight rewinds the lights to frame 0 and stops them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Terminal : DispatchingMonoBehaviour {

	public AircraftType aircraftType;

	private Transform endPoint;
	private Transform startPoint;
	private Transform middlePoint;
	private List<tk2dAnimatedSprite> lights;
	private AreaSparks onLandSpark;
	private AreaSparks onHighlightSparks;

	// Use this for initialization
	void Start () {
		lights = new List<tk2dAnimatedSprite>(transform.Find("Lights").GetComponentsInChildren<tk2dAnimatedSprite>());
		endPoint = transform.Find("EndPoint");
		startPoint = transform.Find("StartPoint");
		// MiddlePoint is optional: when Find returns null, HasMiddlePoint reports false, and
		// GetMiddlePoint needs the point to exist.
		middlePoint = transform.Find("MiddlePoint");
		onLandSpark = transform.Find("PoofSparks").GetComponent<AreaSparks>();
		onHighlightSparks = transform.Find("HighLightSpark").GetComponent<AreaSparks>();
	}

	// Update is called once per frame
	void Update () {

	}

	public void ShowSparks(){
		onLandSpark.StartSparks();
	}

	public Vector3 GetEndPoint(){
		return endPoint.position;
	}

	public Vector3 GetStartPoint(){
		return startPoint.position;
	}

	public Vector3 GetMiddlePoint(){
		return middlePoint.position;
	}

	public void HighLight(){
		onHighlightSparks.StartSparks();
		lights.ForEach(lightanimation=>{
			lightanimation.Play();
		});
	}

	public void StopHighLight(){
		foreach(tk2dAnimatedSprite lightanimation in lights){
			lightanimation.SetFrame(0);
			lightanimation.Stop();
		}
	}

	public bool HasMiddlePoint(){
		bool hasmiddlepoint = false;
		if(middlePoint){
			hasmiddlepoint = true;
		}
		return hasmiddlepoint;
	}

}
