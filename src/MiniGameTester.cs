using UnityEngine;

public class MiniGameTester : DispatchingMonoBehaviour 
{

	public static bool allowTesters = true;

	// use this for initialization
	void Awake () 
	{
		MiniGameTester[] testers = FindObjectsOfType(typeof(MiniGameTester)) as MiniGameTester[];
		if (testers.Length > 1) {
			Destroy(gameObject);
			return;
		}


		if (allowTesters) {
			Debug.Log("MiniGameTester creating stepManager");
			active = true;
			GameObject go = new GameObject();
			manager = go.AddComponent<GameStepManager>();
		}
		else {
			Destroy(gameObject);
		}
	}

	private GameStepManager manager;

	public GameStepInfo startAtStep;


	void Start () 
	{
	}

	bool active;
	bool initialized;

	void Update()
	{
		if (initialized) {
			return;
		}

		if (!active) {
			return;
		}

		DispatchMessage("OnPrepareSceneForTest", null);

		if (startAtStep != null) {
			#if UNITY_EDITOR
			manager.Initialize((uint)startAtStep.id);
			#else
			manager.Initialize((uint)startAtStep.id);
			#endif
		}
		else {
			#if UNITY_EDITOR
			manager.Initialize(0);
			#else
			manager.Initialize(0);
			#endif
		}

		initialized = true;
	}
}
