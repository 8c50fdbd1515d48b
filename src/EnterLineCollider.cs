/*
 * Acts on any collider carrying an AirportAnimal that enters or stays in this trigger: it turns
 * off the animal's Drag and collider, then dispatches OnAnimalEnteringLine with the animal, which
 * Minigame3Step1 handles after registering as a listener.
 */
using UnityEngine;

public class EnterLineCollider : DispatchingMonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    private void Disable()
    {
        collider.enabled = false;
    }

    public void Enable()
    {
        collider.enabled = true;
    }

    void OnTriggerEnter(Collider coll)
    {
        HandleCollision(coll);
    }

    void OnTriggerStay(Collider coll)
    {
        HandleCollision(coll);
    }

    void HandleCollision(Collider coll)
    {
        AirportAnimal animal = coll.gameObject.GetComponent<AirportAnimal>();
        if (animal)
        {
            animal.GetComponent<Drag>().enabled = false;
            animal.DisableCollider();
            DispatchMessage("OnAnimalEnteringLine", animal);
        }
    }
}
