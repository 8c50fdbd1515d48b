/*
 * A concrete airport animal component that adds nothing to its base class.
 */
using UnityEngine;

public class AirportAnimal : AirportAnimalBase {
    
}
