/*
 * Sends an animal back to its starting place while it stays in this trigger and is being touched.
 * On each physics step with a collider inside, that collider's AirportAnimal is matched to the
 * container holding it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PandaDesk : MonoBehaviour
{
  private Minigame3AnimalContainer containers;

  // Use this for initialization
  void Start ()
  {
    
  }
	
  // Update is called once per frame
  void Update ()
  {
	
  }

  void OnTriggerStay (Collider c)
  {
    Debug.Log ("OnTrigger");
    AirportAnimal animal = c.GetComponent<AirportAnimal> ();
    
    if (animal != null)
    {
      Debug.Log ("animl");
      Minigame3AnimalContainer container = FindAnimalsContainer (animal);
      
      if (container != null && container.IsAnimalTouched ())
      {
        Debug.Log ("return");
        container.ReturnToInitialPosition ();
      }
    }
  }

  private Minigame3AnimalContainer FindAnimalsContainer (AirportAnimal animal)
  {
    // Scans every container in the scene and takes the first whose animal is this one; it returns
    // null when none holds it, which the caller skips.
    Minigame3AnimalContainer container = null;
    List<Minigame3AnimalContainer> containers = UnityObjectHelper.FindObjectsByTypeAsList<Minigame3AnimalContainer> ();
    foreach (Minigame3AnimalContainer cont in containers)
    {
      Debug.Log (cont.gameObject.name);
      
      if (cont.GetAnimal () == animal)
      {
        Debug.Log ("found");
        container = cont;
        
        break;
      }
    }
    
    return container;
  }
  
}
