/*
 * An airport animal with public flags marking it as tall and as placed.
 */
using UnityEngine;

public class AirportAnimalEnd : AirportAnimalBase
{
    public bool isTallAnimal;
    public bool isPlaced;
}
