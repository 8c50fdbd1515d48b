/*
 * Holds one numbered slot of a queue and the walker parented under it. A walker found among its
 * children at start is adopted, and detaching unparents it and leaves the slot empty.
 */
using UnityEngine;

public class LinePosition : DispatchingMonoBehaviour
{
  public int queue_number;

  private AnimalWalkScript animalwalker;

  // Use this for initialization
  void Start ()
  {
    animalwalker = GetComponentInChildren<AnimalWalkScript> ();
  }
	
  // Update is called once per frame
  void Update ()
  {
	
  }

  public void AttachAnimalWalker (AnimalWalkScript animalwalker)
  {
    animalwalker.transform.parent = (transform);
    this.animalwalker = animalwalker;
  }

  public AnimalWalkScript DetachWalker ()
  {
    animalwalker.transform.parent = null;
    AnimalWalkScript tempWalker = animalwalker;
    animalwalker = null;
    
    return tempWalker;
  }

  public AnimalWalkScript GetAnimalWalker ()
  {
    return animalwalker;
  }
  
  public AirportAnimal GetAttachedAnimal ()
  {
    // An empty slot yields null instead of asking a walker for its animal.
    if (animalwalker == null)
    {
      return null;
    }
    
    return animalwalker.GetAnimal ();
  }

}
