/*
 * Groups the AirportAnimal components under one object and passes mood commands on to each of
 * them. Every command collects the animals again through GetAnimals instead of using a stored
 * list. So whatever children exist at call time are the ones affected.
 */
using UnityEngine;
using System.Collections.Generic;


public class AirportAnimalFamily : MonoBehaviour
{
    private List<AirportAnimal> animals;
    public AnimalType familyType;

    private Transform bottompoint;

    void Start()
    {
    }

    void Update()
    {
    }

    public void ShowHappyFamilyForPeriod(float period)
    {
        foreach (AirportAnimal animal in GetAnimals())
        {
            animal.ShowHappyAnimalForPeriod(period);
        }
    }

    public void ShowCuriousFamilyForPeriod(float period)
    {
        foreach (AirportAnimal animal in GetAnimals())
        {
            animal.ShowCuriousAnimalForPeriod(period);
        }
    }

    public void ShowNormalFamily()
    {
        foreach (AirportAnimal animal in GetAnimals())
        {
            animal.ShowNormalAnimal();
        }
    }


    public void ShowWavingFamily(float period)
    {
        foreach (AirportAnimal animal in GetAnimals())
        {
            animal.ShowWavingAnimalForPeriod(period);
        }
    }


    public Vector3 GetBottomPoint()
    {
        // Looks up the "BottomPoint" child on every call and returns its position relative to this
        // family's transform.
        return transform.Find("BottomPoint").localPosition;
    }

    public List<AirportAnimal> GetAnimals()
    {
        // Returns a fresh copy on every call, so callers may change the list without affecting the
        // hierarchy. GetComponentsInChildren with no argument includes this object itself and
        // skips inactive children.
        return new List<AirportAnimal>(GetComponentsInChildren<AirportAnimal>());
    }
}
