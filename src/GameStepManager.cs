using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameStepManager : DispatchingMonoBehaviour 
{

	List<GameStepInfo> steps;

	bool initialized;

	GameStepInfo currentStep;

	float stepWidth;


	bool started;

	bool initOnStart;

	uint initStep;

	#if UNITY_EDITOR
	int startAtStep = -1;
	#endif

	bool waitForLoader;

	bool isTransitioning;

	// Use this for initialization
	void Awake () 
	{
		Debug.Log("GameStepManager awake");
	}

	void Start()
	{
		Loader loader = UnityObjectHelper.FindObjectByType<Loader>();
		if (loader != null)
		{
			loader.AddEventListener(gameObject);
			waitForLoader = true;
		}

		started = true;
		if (initOnStart)
		{
			Initialize(initStep);
		}
	}

	public void Initialize(uint startStep = 0)
	{
		if (initialized) {
			return;
		}

		if (!started) {
			initStep = startStep;
			initOnStart = true;
			return;
		}

		FindSteps();
		PrepareCameras();
		
		initialized = true;

		if (startStep >  0) {
			steps.RemoveRange(0, (int)startStep);
		}

		StepComplete();
	}

	void OnLoadAnimationComplete()
	{
		waitForLoader = false;
		// A running camera transition starts the step when it ends.
		if (!isTransitioning) {
			StartStep();
		}
	}

	void FindSteps()
	{
		GameStepInfo[] infos = FindObjectsOfType(typeof(GameStepInfo)) as GameStepInfo[];
		steps = new List<GameStepInfo>(infos);
			
		steps.Sort(SortSteps);

		foreach (GameStepInfo inf in steps) {
			inf.camera.enabled = false;
			inf.camera.tag = string.Empty;
			AudioListener al = inf.camera.GetComponent<AudioListener>();
			if (al != null) {
				al.enabled = false;
			}
		}
	}

	void PrepareCameras()
	{
		if (camera == null) {
			gameObject.AddComponent<Camera>();
			gameObject.AddComponent<AudioListener>();
		}

		//Align our camera
		camera.orthographic = true;
		camera.isOrthoGraphic = true;
		camera.orthographicSize = 1f;
		camera.tag = "MainCamera";
	}

	int SortSteps(GameStepInfo a, GameStepInfo b)
	{
		if (a.id > b.id) {
			return 1;
		}
		if (a.id < b.id) {
			return -1;
		}

		return 0;
	}

	public void StepComplete()
	{
		if (steps.Count > 0) {
			currentStep = steps[0];
			steps.RemoveAt(0);

			#if UNITY_EDITOR
			currentStep.gameObject.SendMessage("PrepareStep");
			#else
			currentStep.gameObject.SendMessage("PrepareStep", SendMessageOptions.DontRequireReceiver);
			#endif
			if (currentStep.doTransition) {
				isTransitioning = true;
				Hashtable hash = new Hashtable();
				hash.Add("easetype", iTween.EaseType.easeOutCubic);
				hash.Add("position", currentStep.camera.transform.position);
				hash.Add("time", 1f);
				hash.Add("oncompletetarget", gameObject);
				hash.Add("oncomplete", "StartStep");
				iTween.MoveTo(gameObject, hash);
			}
			else {
				camera.transform.position = currentStep.camera.transform.position;
				camera.transform.rotation = currentStep.camera.transform.rotation;
				StartStep();
			}
		}
		else {
			DispatchMessage("OnStepsCompleted", null);
		}
	}

	void StartStep()
	{
		isTransitioning = false;
		if (!waitForLoader) {
			#if UNITY_EDITOR
			currentStep.gameObject.SendMessage("StartStep");
			#else
			currentStep.gameObject.SendMessage("StartStep", SendMessageOptions.DontRequireReceiver);
			#endif
		}
	}

	public bool IsAtLastStep()
	{
		if (steps != null) {
			return steps.Count == 0;
		}
		return false;
	}
}
