/*
 * Marks a spot, matched by spot_ID, where Minigame3Step1 sends an entering animal and records its
 * type.
 */
using UnityEngine;

public class AnimalSpot : DispatchingMonoBehaviour
{
    public int spot_ID;
    private AnimalType animaltype;



    public void SetAnimalType(AnimalType animaltype)
    {
        this.animaltype = animaltype;

    }

    public AnimalType GetAnimalType() {
        return animaltype;
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
