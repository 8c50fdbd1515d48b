/*
 * Runs a passport-stamping round. PrepareStep gathers animals, queue slots, stamps, passports and
 * spots, subscribes to slots and stamps, fills each slot with an animal and places the sidebar;
 * StartStep sorts the queue and slides in the front animal's passport. A stamp hit cheers that
 * animal and slides the passport away, and each finished passport advances every walker one slot.
 * Then either the next passport appears or, with none left, the end scene starts two seconds
 * later.
 */
using UnityEngine;
using System.Collections.Generic;

public class Minigame3Step2 : MonoBehaviour
{
  private List<Stamp> stamps;
  private List<Passport> passports;
  private List<AirportAnimal> animals;
  private List<AnimalSpot> animalspots;
  private List<LinePosition> animalQueue;

  private Passport currentPassport;

  private Transform passportHidePosition;
  private Transform passportStartPosition;
  private Transform passportShowPosition;
  private Transform moveoutPosition;

  public int mistakesLimit;
  private int currentAmountOfMistakes;

  private EndCustomAnimalsScript customEndAnimals;
  private int animalsInLine;

  private void PrepareStep ()
  {
    animals = new List<AirportAnimal> (UnityObjectHelper.FindObjectsByType<AirportAnimal> ());

    animalQueue = new List<LinePosition> (UnityObjectHelper.FindObjectsByType<LinePosition> ());
    animalQueue.ForEach ((LinePosition line) => line.AddEventListener (gameObject));
    animalsInLine = animalQueue.Count;
      
    stamps = new List<Stamp> (UnityObjectHelper.FindObjectsByType<Stamp> ());
    stamps.ForEach ((Stamp stamp) => stamp.AddEventListener (gameObject));

    FindPassportAndPositions ();

    animalspots = new List<AnimalSpot> (UnityObjectHelper.FindObjectsByType<AnimalSpot> ());
    
    PlaceAnimalsInLine ();
    
    AutoPositionSideBar ();

    // Runs after AutoPositionSideBar so each stamp's return point is where it sits once the
    // sidebar has moved.
    UpdateStamperStartPositions ();
  }
  
  private void StartStep ()
  {
    SortQueue ();
    ShowNewPassport (animalQueue [0].GetAttachedAnimal ().animalType);
  }

  
  // Use this for initialization
  void Start ()
  {

  }
	
  // Update is called once per frame
  void Update ()
  {
	
  }

  /// <summary>
  /// Rebuilds the queue so that index i holds the slot numbered i; for example, slots numbered 2,
  /// 0, 1 come out as 0, 1, 2. Numbers must run from 0 to Count-1, since Find returns null for a
  /// missing one, and MoveAnimalsInLine relies on this ascending order.
  /// </summary>
  private void SortQueue ()
  {
    List<LinePosition> sortedQueue = new List<LinePosition>();

    int current_queue_nr = 0;

    for (int i = 0; i < animalQueue.Count; i++)
    {

      sortedQueue.Add (animalQueue.Find (delegate(LinePosition animalQ)
                                         {
        return (animalQ.queue_number == current_queue_nr);
      }));

      current_queue_nr++;
    }

    animalQueue = sortedQueue;
  }

  private void ShowNewPassport (AnimalType animalType)
  {
    // The passport is chosen by the front animal's type; it slides in with its collider off and
    // becomes stampable only when FoldOpen runs on it after the 0.5 s tween.
    currentPassport = passports.Find (delegate(Passport passport)
                                      {
      return passport.animaltype == animalType;
    });
    
    currentPassport.transform.position = passportStartPosition.position;
    currentPassport.Disable ();
    currentPassport.PlaySlideOutSound ();
    
    iTweenParams parameters = new iTweenParams();
    parameters.position = passportShowPosition.position;
    parameters.time = 0.5f;
    parameters.easeType = iTween.EaseType.easeOutCubic;
    parameters.onCompleteTarget = currentPassport.gameObject;
    parameters.onComplete = "FoldOpen";
    
    iTween.MoveTo (currentPassport.gameObject, parameters.ToHash ());
  }

  private void HideCurrentPassport ()
  {
    iTweenParams parameters = new iTweenParams();
    parameters.position = passportHidePosition.position;
    parameters.time = 0.5f;
    parameters.easeType = iTween.EaseType.easeInCubic;
    parameters.onCompleteTarget = gameObject;
    parameters.onComplete = "OnPassportDone";

    iTween.MoveTo (currentPassport.gameObject, parameters.ToHash ());
  }

  private void PrepareForMoving ()
  {
    MoveAnimalsInLine ();

    if (animalsInLine > 0)
    {
      ShowNewPassport (animalQueue [0].GetAttachedAnimal ().animalType);

    } else
    {
      Invoke ("OnGameEnd", 2);
    }
  }

  /// <summary>
  /// Matches the message name a Stamp dispatches 1.5 s after stamping; the front animal looks happy
  /// for half a second while the passport slides away.
  /// </summary>
  public void OnStampHit (Passport passport)
  {
    animalQueue [0].GetAttachedAnimal ().ShowHappyAnimalForPeriod (0.5f);
    HideCurrentPassport ();
  }

  private void PlaceAnimalsInLine ()
  {
    foreach (LinePosition line in animalQueue)
    {
      // Each slot takes the first animal whose type matches the spot that shares its queue number.
      AnimalSpot animalspot = animalspots.Find (delegate(AnimalSpot spot)
                                                {
        return (spot.spot_ID == line.queue_number);
      });
            
      AirportAnimal spotAnimal = animals.Find (delegate(AirportAnimal animal)
                                               {
        return (animal.animalType == animalspot.GetAnimalType ());
      });
      line.GetAnimalWalker ().AttachAnimal (spotAnimal);
    }
  }

  private void OnStampDragged (Stamp draggedStamp)
  {
    Passport matchingPassport = passports.Find (delegate(Passport passport)
                                           {
        // Only a passport that has folded open and is not yet stamped counts, so dragging even the
        // right stamp before the slide finishes is a mistake.
        return (passport.stamptype == draggedStamp.stamptype) && passport.IsInUse();
    });
    
    if (matchingPassport)
    {
      matchingPassport.HightLight ();
    } else
    {
      OnWrongStampDragged ();
    }
  }

  private void OnWrongStampDragged ()
  {
    currentAmountOfMistakes++;

    // Example: with mistakesLimit 3, the third wrong drag shakes the stamp that fits the current
    // passport and resets the count; a limit of 0 or less shakes on every wrong drag.
    if (currentAmountOfMistakes >= mistakesLimit)
    {
      Stamp matchingStamp = stamps.Find (delegate(Stamp stamp)
                                 {
        return stamp.stamptype == currentPassport.stamptype;
      });

      matchingStamp.Shake ();
      currentAmountOfMistakes = 0;
    }
  }

  private void MoveAnimalsInLine ()
  {
    // The queue is ascending after SortQueue, so slot 0 sends its walker out first and each later
    // walker moves into a slot already emptied, advancing exactly one place; slots without an
    // animal are skipped.
    foreach (LinePosition line in animalQueue)
    {
      if (line.GetAttachedAnimal () != null)
      {
        AnimalWalkScript tempWalker = line.DetachWalker ();
        
        if ((line.queue_number) == 0)
        {
          tempWalker.MoveTo (moveoutPosition);
        } else
        {
          int next_line_nr = line.queue_number - 1;
          LinePosition next_line = animalQueue.Find (delegate(LinePosition q_line)
                                                     {
            return (q_line.queue_number == next_line_nr);
          });

          tempWalker.MoveTo (next_line.transform);               
          next_line.AttachAnimalWalker (tempWalker);
        }
      }
    }
  }

  private void OnPassportDone ()
  {
    currentPassport.Disable ();
    // With three slots, the first finished passport leaves animalsInLine at 2, so the next
    // passport is shown for the walker that just moved into slot 0.
    animalsInLine--;

    PrepareForMoving ();
  }
    
  private void FindPassportAndPositions ()
  {
    passports = new List<Passport> (UnityObjectHelper.FindObjectsByType<Passport> ());
    passportHidePosition = transform.Find ("Passports/Locations/HideLocation");
    passportStartPosition = transform.Find ("Passports/Locations/StartLocation");
    passportShowPosition = transform.Find ("Passports/Locations/ShowLocation");
    moveoutPosition = transform.Find ("MoveOutPosition");
  }

  private void OnGameEnd ()
  {
    customEndAnimals = UnityObjectHelper.FindObjectByType<EndCustomAnimalsScript> ();
    customEndAnimals.AddEventListener (gameObject);
    customEndAnimals.ShowAnimals ();
  }

  private void OnEndAnimalSceneDone ()
  {
    UnityObjectHelper.FindObjectByType<GameStepManager> ().StepComplete ();
  }

  private void UpdateStamperStartPositions ()
  {
    stamps.ForEach ((Stamp stamp) => stamp.UpdateStartPosition ());
  }

  private void AutoPositionSideBar ()
  {
    Transform sidebar = transform.Find ("Sidebar");
    
    Camera camera = transform.Find ("step2camera").camera;

    // xMax is the right edge of this camera's viewport rect. The sidebar's x is set to the world x
    // of that edge, converted into the parent's local space, while y and z stay.
    Vector3 cameraRightLocalPos = camera.ViewportToWorldPoint (new Vector3 (camera.rect.xMax, 0, camera.transform.position.z));
    Vector3 sideBarParentPos = sidebar.parent.InverseTransformPoint (cameraRightLocalPos);

    sidebar.localPosition = Vector3Helper.ModifyX (sidebar.localPosition, sideBarParentPos.x);
  }

}
