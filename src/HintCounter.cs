/*
 * A repeating hint timer. ActiveHintCounter cancels any pending trigger and schedules one after
 * timeDuration. Each trigger dispatches OnHintCounterTrigger and reschedules, so hints recur every
 * period until DesactiveHintCounter cancels them.
 */
using UnityEngine;

public class HintCounter : DispatchingMonoBehaviour
{
    private float timeDuration;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetTimeDuration(float time)
    {
        timeDuration = time;
    }

    public void ActiveHintCounter()
    {
        // Cancelling first keeps only one trigger pending, so a restart pushes the next hint a
        // full period away.
        CancelInvoke("TriggerHint");
        Invoke("TriggerHint", timeDuration);
    }

    public void RestartHintCounter()
    {
        ActiveHintCounter();
    }

    public void DesactiveHintCounter()
    {
        CancelInvoke("TriggerHint");
    }

    void TriggerHint()
    {
        DispatchMessage("OnHintCounterTrigger", this);
        ActiveHintCounter();
    }

}
