/*
 * A slot that holds one AirportAnimal as its child, placed so that the animal's bottom point sits
 * on the slot's origin.
 */
using UnityEngine;

public class AnimalPoint : MonoBehaviour
{
    private AirportAnimal animal;

    public void AttachAnimal(AirportAnimal animal)
    {
        // A null argument is ignored and keeps the current animal. A new animal replaces the
        // reference, but the old one stays parented here.
        if (animal != null)
        {
            this.animal = animal;
            this.animal.transform.parent = transform;
            // Offsets by the negated bottom point: a bottom point of (0,-1,0) places the animal at
            // (0,1,0).
            this.animal.transform.localPosition = Vector3.zero - this.animal.GetBottomPoint();
        }
    }

    public AirportAnimal GetAttachedAnimal()
    {
        return animal;
    }

    public bool HasAnimal()
    {
        bool hasAnimal = false;
        if (animal != null)
        {
            hasAnimal = true;
        }
        return hasAnimal;
    }
}
