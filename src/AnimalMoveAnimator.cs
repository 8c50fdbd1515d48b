/*
 * Brings an animal into view and takes it out again, reporting each stage as a dispatched message.
 * Start caches the holder child and its starting position as the cast point, and rewinds the
 * animation to its start. BringNewAnimal records the animal and its current parent, resets the
 * holder to the cast point, attaches the animal and plays "animalmovein". The two completion
 * handlers are not called in this class; they are reached from outside it.
 */
using UnityEngine;

public class AnimalMoveAnimator : DispatchingMonoBehaviour
{
    private AnimalPoint animalHolder;
    private Vector3 castPosition;
    private Vector3 movePosition;
    private AirportAnimal currentAnimal;
    private Transform animalInitialParent;

    // Use this for initialization
    void Start()
    {
        animalHolder = GetComponentInChildren<AnimalPoint>();
        // Each new animal is cast in where the holder starts.
        castPosition = animalHolder.transform.position;
        AnimationHelper.SetToPercentage(animation, 0);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void BringNewAnimal(AirportAnimal animal)
    {
        currentAnimal = animal;
        // Remembered so OnMoveOutComplete can hand the animal back to its original parent.
        animalInitialParent = currentAnimal.transform.parent;
        MoveInNewAnimal();
    }

    private void MoveInNewAnimal()
    {
        animalHolder.transform.position = castPosition;
        animalHolder.AttachAnimal(currentAnimal);
        animation.Play("animalmovein");
        DispatchMessage("OnNewAnimalsCasted");
    }

    public void MoveAnimalOut()
    {
        animation.Play("animalmoveout");
    }

    private void OnMoveInComplete()
    {
        DispatchMessage("OnAnimalMoveInComplete");
    }

    private void OnMoveOutComplete()
    {
        // Nothing is restored or dispatched if no animal has been brought in yet.
        if (currentAnimal != null)
        {
            currentAnimal.transform.parent = animalInitialParent;
            currentAnimal.transform.localPosition = new Vector3(100, 100, 100);
            DispatchMessage("OnAnimalMoveOutComplete");
        }
    }
}
