/*
 * Places the shared "phone" object and an animal together at this point.
 * PlaceAnimalAtPhonePosition first puts the phone at this point and moves the animal's walker so
 * that the animal's phone point lands here. It then reparents this point under the animal's phone
 * point, so the phone follows the animal. The order matters: once this point is reparented, its
 * position depends on the animal.
 */
using UnityEngine;
public class PhonePoint : MonoBehaviour
{

    public string phonePosition;
    private GameObject phone;

    // Use this for initialization
    void Start()
    {
        // Looked up by name at Start, so PlaceAnimalAtPhonePosition needs Start to have run.
        phone = GameObject.Find("phone");
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PlaceAnimalAtPhonePosition(AnimalWalkScript animalWalker)
    {
        AttachPhoneToPhonePosition();
        MoveAnimalToPhone(animalWalker);
        AttachPhoneToAnimalPhonePoint(animalWalker);
    }

    public void AttachPhoneToPhonePosition()
    {
        phone.transform.parent = transform;
        phone.transform.localPosition = Vector3.zero;
        phone.transform.localRotation = Quaternion.Euler(0, 0, 0);
    }

    public void MoveAnimalToPhone(AnimalWalkScript animalWalker)
    {
        AirportAnimal animal = animalWalker.GetComponentInChildren<AirportAnimal>();
        Vector3 animalPoint = animal.GetPhonePoint().position;
        Vector3 animalBottompoint = animal.GetBottomPointTransform().position;
        // For example, a phone point at (1, 3) and a bottom point at (1, 0) give a difference of
        // (0, 3). With this point at (5, 4), the target is (5, 1).
        Vector3 differenceBetweenBottomAndPhone = animalPoint - animalBottompoint;
        Vector3 finalPosition = transform.position - differenceBetweenBottomAndPhone;
        // Only x and y change, so the walker keeps its depth.
        animalWalker.transform.position = Vector3Helper.ModifyXY(animalWalker.transform.position, finalPosition.x, finalPosition.y);
    }

    public void AttachPhoneToAnimalPhonePoint(AnimalWalkScript animalWalker)
    {
        AirportAnimal animal = animalWalker.GetComponentInChildren<AirportAnimal>();
        // Moving this point, with the phone as its child, onto the animal's phone point makes the
        // phone move with the animal.
        transform.parent = animal.GetPhonePoint();
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(0, 0, 0);
    }
}
