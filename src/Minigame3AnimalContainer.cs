/*
 * Holds one draggable animal: after AttachAnimal it receives the animal's touch messages, plays
 * touch and release sounds, tracks whether the animal is held and forwards OnAnimalTouched to its
 * own listeners. Each LateUpdate clamps the animal so its bottom stays at or below the
 * AnimalDragLimit height.
 */
using UnityEngine;

public class Minigame3AnimalContainer : DispatchingMonoBehaviour
{
    private Drag drag;
    private AirportAnimal attachedAnimal;
    private AudioSource onAnimalTouchedSound;
    private AudioSource onAnimalReleasedSound;
    private AnimalDragLimit dragLimit;
    private Vector3 initialPosition;

    private bool touchingAnimal;

    /// <summary>
    /// Needs a Drag on this object and children named OnAnimalTouchedSound and
    /// OnAnimalReleasedSound.
    /// </summary>
    void Start()
    {
        drag = this.GetComponent<Drag>();
        onAnimalTouchedSound = this.transform.Find("OnAnimalTouchedSound").GetComponent<AudioSource>();
        onAnimalReleasedSound = this.transform.Find("OnAnimalReleasedSound").GetComponent<AudioSource>();
        dragLimit = UnityObjectHelper.FindObjectByType<AnimalDragLimit>();
    }

    void Update()
    {

    }

    void LateUpdate()
    {
        if(attachedAnimal != null)
        {
            LimitAnimalPosition();
        }
    }

    public void Disable()
    {
        drag.enabled = false;
    }

    void OnAnimalTouched(AirportAnimal animal)
    {
        onAnimalTouchedSound.Play();
        DispatchMessage("OnAnimalTouched", animal);
        touchingAnimal = true;
    }

    void OnAnimalTouchReleased(AirportAnimal animal)
    {
        onAnimalTouchedSound.Stop();
        onAnimalReleasedSound.Play();
        touchingAnimal = false;
    }

    public void AttachAnimal(AirportAnimal animal)
    {
        animal.AddEventListener(this.gameObject);
        animal.transform.parent = this.transform;
        // Offsetting by the bottom point puts the animal's bottom on the container origin: a
        // bottom of (0,-1.5,0) gives local (0,1.5,0).
        animal.transform.localPosition = Vector3.zero - animal.GetBottomPoint();
        attachedAnimal = animal;
        // Saved in world space for ReturnToInitialPosition.
        initialPosition = animal.transform.position;
    }

    

    public AirportAnimal GetAnimal()
    {
        return attachedAnimal;
    }

    /// <summary>
    /// Bottom height is world y plus the bottom offset; above the limit, y becomes limit minus the
    /// offset. Limit 2, offset -1, y 3.5: bottom is 2.5, so y becomes 3 and the bottom sits on the
    /// limit.
    /// </summary>
    private void LimitAnimalPosition()
    {
        Vector3 animalbottom = attachedAnimal.GetBottomPoint() + attachedAnimal.transform.position;

        if(animalbottom.y > dragLimit.GetUplimitY())
        {
            Vector3 limitposition = Vector3Helper.ModifyY(attachedAnimal.transform.position, dragLimit.GetUplimitY() - attachedAnimal.GetBottomPoint().y);
            attachedAnimal.transform.position = limitposition;
            
        }
        
    }

    public bool IsAnimalTouched()
    {
        return touchingAnimal;
    }

    public void ReturnToInitialPosition()
    {
        Debug.Log("RETURN");
        attachedAnimal.transform.position = initialPosition;
    }
}
