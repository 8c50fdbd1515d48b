/*
 * Runs a minigame step in which aircraft are spawned, guided to terminals and counted until enough
 * have landed. PrepareStep gathers the aircraft parent, the intro fly targets, the spawn areas,
 * the terminals and the high-five script, and it must run before StartStep. StartStep places the
 * screen-edge walls, listens to every terminal and spawns the first startspawncount aircraft. Each
 * landing spawns a replacement until max_airplanes_count aircraft have landed; then the high five
 * plays, and its completion finishes the step.
 */
using UnityEngine;
using System.Collections.Generic;

public class Minigame5Step1 : MonoBehaviour {

	public List<Aircraft> available_aircrafts;
	public int max_airplanes_count;
	int current_airplane_count  = 0;
	public int startspawncount = 3;
	int spawned_airplane_count  = 0;
	int amount_of_aircraft_landed = 0;
	List<Terminal> terminals;
	List<Transform> introFlyTargets;
	List<AircraftSpawnArea> spawnareas;
	Transform airplanesTransform;
	float current_aircraft_z_position;
	HighFiveScript highFiveScript;
	List<InvisibleWall> invisiblewalls;

	// Use this for initialization
	void Start () {
	}

	void PrepareStep(){
		airplanesTransform = transform.Find("Aircrafts");
		// GetComponentsInChildren includes the FlyTargets transform itself, so that container can
		// also be picked as a target.
		introFlyTargets = new List<Transform>(transform.Find("FlyingInContainer/FlyTargets").GetComponentsInChildren<Transform>());
		spawnareas = new List<AircraftSpawnArea>(UnityObjectHelper.FindObjectsByType<AircraftSpawnArea>());
		terminals = new List<Terminal>(UnityObjectHelper.FindObjectsByType<Terminal>());
		highFiveScript = UnityObjectHelper.FindObjectByType<HighFiveScript>();
		highFiveScript.AddEventListener(gameObject);
	}

	void StartStep(){
		PositionInvisibleWalls();
		terminals.ForEach(terminal=>
		                  {
			terminal.AddEventListener(gameObject);
		});

		for(int i=0;i<startspawncount;i++){
			SpawnNewAirCraft();
		}
	}

	void OnAircraftLanded(Aircraft arrivedAircraft){
		arrivedAircraft.RemoveEventListener(gameObject);
		amount_of_aircraft_landed++;
		// SpawnNewAirCraft also caps the count of aircraft created, so replacements stop once the
		// maximum has been spawned, even before that many have landed.
		if(amount_of_aircraft_landed >= max_airplanes_count){
			highFiveScript.ShowPandaHighFive();
		}else{
			SpawnNewAirCraft();
		}
	}

	void OnHighFiveCompleted(){
		UnityObjectHelper.FindObjectByType<GameStepManager>().StepComplete();
	}

	void SpawnNewAirCraft(){

		if(spawned_airplane_count < max_airplanes_count){
			Aircraft randomcraftPrefab = GetRandomAircraft();
			Aircraft newcraft = GameObject.Instantiate(randomcraftPrefab, FindRandomSpawnPos(), Quaternion.identity) as Aircraft;
			CorrectAircraftPlacement(newcraft);
			newcraft.StartFlyIntro(GetRandomTarget());
			newcraft.AddEventListener(gameObject);
			newcraft.ChangeSpritesZposition(current_aircraft_z_position);
			// Each new aircraft gets a z value 0.1 lower than the previous one, for example 0,
			// -0.1, -0.2, so every spawn has its own sprite depth.
			current_aircraft_z_position-=0.1f;
			spawned_airplane_count++;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	void CorrectAircraftPlacement(Aircraft craft){
		craft.transform.parent  = airplanesTransform;
		// World z is set to 0 after parenting, so every aircraft lies on the same plane whatever
		// the parent's position.
		craft.transform.position = Vector3Helper.ModifyZ(craft.transform.position, 0);
	}

	Aircraft GetRandomAircraft(){
		int randomaircraft = Random.Range(0, available_aircrafts.Count);
		return available_aircrafts[randomaircraft];
	}

	Vector3 FindRandomSpawnPos(){
		int random = Random.Range(0, spawnareas.Count);
		AircraftSpawnArea spawnarea = spawnareas[random];
		// Random.Range with floats includes both ends, so a point on the edge of the bounds is
		// possible.
		float randomx = Random.Range(spawnarea.GetColliderBounds().min.x, spawnarea.GetColliderBounds().max.x);
		float randomy = Random.Range(spawnarea.GetColliderBounds().min.y, spawnarea.GetColliderBounds().max.y);
		return new Vector3(randomx, randomy, 0);
	}

	Vector3 GetRandomTarget(){	
		int random = Random.Range(0, introFlyTargets.Count);
		return introFlyTargets[random].position;
	}

	public List<Terminal> GetTerminals(){
		return terminals;
	}

	void PositionInvisibleWalls(){
		Camera thiscamera = UnityObjectHelper.FindObjectByType<GameStepManager>().camera;
		 invisiblewalls = new List<InvisibleWall>(transform.Find("InvisibleWalls").GetComponentsInChildren<InvisibleWall>());
		invisiblewalls.ForEach(iw=>
		                       {
			iw.AutoPosition(thiscamera);			
		});
	}
}
