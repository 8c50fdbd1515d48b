/*
 * The dialing step of the phone game. PrepareStep reuses an existing animal or spawns one, places
 * it at the phone point chosen by type, reparents the phone manager here and starts the keypad
 * game. When the number is dialed, two to four dialing tones are scheduled, then a random hello
 * plays. After that the animal is shown happy and the step completes. A wrong key makes the animal
 * curious for one second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Game10Step2 : MonoBehaviour
{
    private GameStepManager gameStepManager;
	private PhoneManager phoneManager;
	private AirportAnimal animal;
    private CustomEndParticles endParticle;
    private AudioSource dialingSound;
    private List<AudioSource> helloInLanguages;

    // Use this for initialization
    void Awake()
    {

    }

    private void PrepareStep()
    {    
        dialingSound = transform.Find("DialingSound").GetComponent<AudioSource>();
        helloInLanguages = new List<AudioSource>(transform.Find("HelloInLanguages").GetComponentsInChildren<AudioSource>());

        gameStepManager = UnityObjectHelper.FindObjectByType<GameStepManager>();
        endParticle = UnityObjectHelper.FindObjectByType<CustomEndParticles>();
		animal = UnityObjectHelper.FindObjectByType<AirportAnimal>();
		// An animal left in the scene, such as one from the coin step, is kept rather than spawned
		// again.
		if (animal == null)
		{
			CreateAnimal();
        }
        SetAnimalPosition();
		phoneManager = UnityObjectHelper.FindObjectByType<PhoneManager>();
		InitializePhoneManager();
    }

    void StartStep()
    {
    }

    private void PlayHelloSound()
    {
        // Stopped first so the hello does not overlap a tone still playing.
        dialingSound.Stop();
        FindAndPlayRandomHello();
        Invoke("MakeAnimalHappyAndFinish", 1f);
    }

    void MakeAnimalHappyAndFinish()
    {
        animal.ShowHappyAnimalForPeriod(0f);
        // Completion waits two seconds after the happy animation is shown.
        Invoke("CompleteStep", 2f);
    }

    void CreateAnimal()
    {
		UnityObjectHelper.FindObjectByType<AnimalSpawnerGame10>().InitiateAnimal();
		animal = UnityObjectHelper.FindObjectByType<AirportAnimal>();
    }

    void SetAnimalPosition()
    {      
		AnimalWalkScript animalWalk = UnityObjectHelper.FindObjectByType<AnimalWalkScript>();
		PhonePoint point = FindAppropriatePhonePoint(animal);	
		point.PlaceAnimalAtPhonePosition (animalWalk);
    }

	PhonePoint FindAppropriatePhonePoint(AirportAnimal animal)
	{
		List<PhonePoint> phonePoints = new List<PhonePoint>(GetComponentsInChildren<PhonePoint>());
		PhonePoint point;
		if (animal.animalType == AnimalType.Bear)
		{
			point = phonePoints.Find(p => p.phonePosition == "High");
		}
		else
		{
			point = phonePoints.Find(p => p.phonePosition == "Low");
		}
		return point;
	}

	void InitializePhoneManager()
	{
		phoneManager.AddEventListener(gameObject);		
        SetButtonManagerPosition();
		phoneManager.InitializePhoneGame();
	}

	void SetButtonManagerPosition()
	{
		// The old local position is reapplied after reparenting, so the manager keeps the same
		// offset numbers relative to this step object.
		Vector3 originalLocalPosition = phoneManager.transform.localPosition;
		phoneManager.transform.parent = gameObject.transform;
		phoneManager.transform.localPosition = originalLocalPosition;
        phoneManager.ResetDisplay();
	}

    // Update is called once per frame
    void Update()
    {
        
    }

	void OnNumberDialed(PhoneManager obj)
	{
        // Starts immediately with a 0.05-second gap between tones.
        PlayTones(0f, Mathf2.BetterRandomInt(2,4), 0.05f);
	}

    /// <summary>
    /// Schedules the whole sequence at once by recursion, adding one clip length per tone and the
    /// pause after each tone but the last. With 3 tones and clip length L: plays at 0, L+0.05 and
    /// 2L+0.1, pauses at L and 2L+0.05, and plays the hello at 3L+0.1.
    /// </summary>
    private void PlayTones(float start, int tones, float pause)
    {
        Invoke("PlaySound", start);
        tones--;
        start += dialingSound.clip.length;
        if (tones > 0)
        {
            Invoke("PauseSound", start);
            start += pause;
            PlayTones(start, tones, pause);
        }
        else
        {
            // Only the final recursion schedules the hello, after the last tone ends.
            Invoke("PlayHelloSound", start);
        }
    }

    private void PlaySound()
    {
        dialingSound.Play();
    }

    private void PauseSound()
    {
        dialingSound.Pause();
    }

	void OnButtonRight(PhoneManager obj)
	{
	}

	void OnButtonWrong(PhoneManager obj)
	{
		animal.ShowCuriousAnimalForPeriod(1f);
	}

	void CompleteStep()
	{
        Debug.Log("step complete called");
        gameStepManager.StepComplete();
	}

    void FindAndPlayRandomHello()
    {
        // The integer Range excludes the upper bound, so any hello child can be picked and the
        // index stays in range.
        var index = UnityEngine.Random.Range(0, helloInLanguages.Count);
        var helloSound = helloInLanguages[index];
        Debug.Log(helloSound.name + " was found!");
        helloSound.Play();
    }
}
