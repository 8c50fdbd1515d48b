/*
 * Supplies its world y, which Minigame3AnimalContainer uses to cap animal bottoms.
 */
using UnityEngine;

public class AnimalDragLimit : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
    }

    public float GetUplimitY()
    {
        return this.transform.position.y;
    }
}
