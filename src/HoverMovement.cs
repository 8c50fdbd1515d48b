/*
 * Bobs the object's local y along a sine wave around a base height captured by Reset.
 * hoverDistance is the amplitude and timePerHover the period in seconds.
 */
using UnityEngine;

public class HoverMovement : MonoBehaviour
{
    public bool startAtRandomDistance = false;
    public float hoverDistance = 0.3f;
    public float timePerHover = 1;

    public float origY;
    private float startTime;

    private float hoverX = 0.2f;
    private float hoverTime = 2f;

    private float minX = 0.1f;
    private float maxX = 0.3f;
    private float minTime = 2f;
    private float maxTime = 5f;

    private bool isHoverEnabled = true;

    void Start()
    {
        Reset();
    }

    // Update is called once per frame
    void Update()
    {
        if (!isHoverEnabled)
        {
            return;
        }
        Vector3 position = transform.localPosition;

        // With period 1 and amplitude 0.3, a quarter second after startTime y is origY + 0.3, and
        // at half a second it is back at origY.
        position.y = Mathf.Sin((Time.time - startTime) / timePerHover * 2 * Mathf.PI) * hoverDistance + origY;

        transform.localPosition = position;
    }

    public void Reset()
    {
        startTime = Time.time;
        if (startAtRandomDistance)
        {
            // Shifts the wave's phase by up to one full period.
            startTime += Random.Range(0, timePerHover);
        }
        // The current local y becomes the centre, so calling Reset mid-hover moves the centre to
        // the displaced height.
        origY = transform.localPosition.y;
    }


    public void HoveringRight()
    {
    }
    void HoveringLeft()
    {
    }

    public void DisableHover()
    {
        isHoverEnabled = false;
    }


}
