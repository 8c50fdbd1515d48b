/*
 * Runs the keypad game: the player must press an 8-key sequence shown above the pad, in order.
 * Start collects the child buttons and listens to them, builds the sequence and sets a 6-second
 * hint period. InitializePhoneGame then enables the keys, shows the sequence and starts the timer.
 * Each touch is compared with the next expected key. A right key appends its value to the
 * displays, advances the index and restarts the hint. The final key stops hints, disables the keys
 * and dispatches OnNumberDialed. Each hint animates the key currently expected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PhoneManager : DispatchingMonoBehaviour
{

    public Transform numberToDialFinalPosition;
    private List<Button> buttonList;
    private List<Button> buttonsToDial;
    /// <summary>
    /// Position in buttonsToDial of the key expected next; this class never resets it.
    /// </summary>
    private int nextButtonIndexToDial = 0;
    private List<NumberDialed> numberDialedDisplayList;
    private tk2dTextMesh numberToDial;
    private HintCounter hintCounter;
    private AudioSource BlinkingKeysSound;

    // Use this for initialization
    void Start()
    {
        buttonList = new List<Button>(GetComponentsInChildren<Button>());
        buttonList.ForEach(obj => obj.AddEventListener(gameObject));
        // Must follow the buttonList fill because the sequence is drawn from it.
        buttonsToDial = GenerateNRandomDialNumber(8);
        numberDialedDisplayList = UnityObjectHelper.FindObjectsByTypeAsList<NumberDialed>();
        numberToDial = transform.FindChild("numberToDial").GetComponent<tk2dTextMesh>();
        hintCounter = UnityObjectHelper.FindObjectByType<HintCounter>();
        hintCounter.AddEventListener(gameObject);
        hintCounter.SetTimeDuration(6f);
        BlinkingKeysSound = transform.Find("BlinkingKeysSound").audio;
    }

    void InitButtonManager()
    {
    }

    public void InitializePhoneGame()
    {
        ActivatePhonePadInteraction();
        DisplayNumberToDial();
        MoveDownNumberToDial();
        ButtonsStartAnimation();
        PlayBlinkingKeys();
        hintCounter.ActiveHintCounter();
    }

    void DisplayNumberToDial()
    {
        string displayString = string.Empty;
        for (int i = 0; i < buttonsToDial.Count; i++)
        {
            displayString += buttonsToDial[i].buttonValue;
        }
        numberToDial.text = displayString;
        numberToDial.Commit();
    }

    public void DisplayMoney(float value)
    {
        // Two fixed decimals: 2.5 becomes "$2.50".
        string displayString = "$" + String.Format(
        "{0:0.00}", value);
        foreach (var item in numberDialedDisplayList)
        {
            item.SetText(displayString);
        }
    }

    public void ResetDisplay()
    {
        string displayString = string.Empty;
        foreach (var item in numberDialedDisplayList)
        {
            item.SetText(displayString);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnButtonTouched(Button b)
    {
        // Keys are disabled once the last one is pressed, so the index is not used past the end of
        // the sequence.
        if (b == buttonsToDial[nextButtonIndexToDial])
        {
            RightButtonPressed(b);
        }
        else
        {
            WrongButtonPressed(b);
        }
    }

    void MoveDownNumberToDial()
    {
        iTweenParams tweenParams = new iTweenParams();
        tweenParams.position = numberToDialFinalPosition.localPosition;
        tweenParams.time = 1;
        tweenParams.isLocal = true;
        tweenParams.easeType = iTween.EaseType.easeInOutCubic;
        iTween.MoveTo(numberToDial.gameObject, tweenParams.ToHash());
    }

    public void ButtonsStartAnimation()
    {
        buttonList.ForEach(button => button.PlayStartAnimation());
    }

    public void OnHintCounterTrigger()
    {
        TriggerHint();
    }

    void TriggerHint()
    {
        buttonsToDial[nextButtonIndexToDial].PlayHintAnimation();
    }

    public void PlayBlinkingKeys()
    {
        BlinkingKeysSound.Play();
    }

    void RightButtonPressed(Button b)
    {
        UpdateNumberDialedDisplay(b);
        b.RightButtonPressedAnimation();
        nextButtonIndexToDial++;
        // With 8 keys, the eighth right press makes the index 8 and finishes dialing.
        if (nextButtonIndexToDial == buttonsToDial.Count)
        {
            hintCounter.DesactiveHintCounter();
            NumberDialed();
        }
        else
        {
            DispatchMessage("OnButtonRight", this);
            hintCounter.RestartHintCounter();
        }
    }

    void UpdateNumberDialedDisplay(Button b)
    {
        foreach (var item in numberDialedDisplayList)
        {
            // Appends to whatever each display holds, which is why the step calls ResetDisplay
            // before dialing starts.
            string displayString = item.GetText() + b.buttonValue;
            item.SetText(displayString);
        }
    }

    void WrongButtonPressed(Button b)
    {
        b.WrongButtonPressedAnimation();
        DispatchMessage("OnButtonWrong", this);

    }

    void NumberDialed()
    {
        DesactivateButtons();
        DispatchMessage("OnNumberDialed", this);
    }

    List<Button> GenerateNRandomDialNumber(int count)
    {
        RandomList<Button> randomButtonList = new RandomList<Button>(buttonList);
        List<Button> generatedList = new List<Button>();

        // The sequence always starts with the "0" key. Find gives null if the pad has no such key.
        Button zero = buttonList.Find(button => button.buttonValue == "0");
        generatedList.Add(zero);

        for (int i = 1; i < count; i++)
        {
            Button generatedButton = randomButtonList.GetAny();
            if (generatedButton.buttonValue != "#" && generatedButton.buttonValue != "*")
            {
                generatedList.Add(generatedButton);
            }
            else
            {
                // Star or hash draws are discarded and the same slot is drawn again, so the list
                // always ends with exactly count keys.
                i--;
            }
        }

        return generatedList;
    }

    public void DesactivatePhonePadInteraction()
    {
        ResetButtonsSpriteState();
        DesactivateButtons();
    }

    private void ResetButtonsSpriteState()
    {
        foreach (var button in buttonList)
        {
            button.SetButtonHighlighted(false);
        }
    }

    private void DesactivateButtons()
    {
        foreach (var button in buttonList)
        {
            // Turning off the colliders stops the keys from receiving touches until
            // ActivateButtons turns them back on.
            button.collider.enabled = false;
        }
    }

    public void ActivatePhonePadInteraction()
    {
        ActivateButtons();
    }

    private void ActivateButtons()
    {
        foreach (var button in buttonList)
        {
            button.collider.enabled = true;
        }
    }
}
