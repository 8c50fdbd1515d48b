/*
 * Runs the phone-dialing game. It listens to every Button child, builds an eight-key sequence to
 * dial and checks each touch against the next expected key. A correct press appends the digit to
 * every NumberDialed display and advances the index; the last one stops the hint counter, disables
 * the keys and dispatches OnNumberDialed. Other correct presses dispatch OnButtonRight, and wrong
 * presses dispatch OnButtonWrong. The HintCounter calls OnHintCounterTrigger to blink the expected
 * key. Start must run before InitializePhoneGame, which reveals the number and arms the hints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ButtonManager : DispatchingMonoBehaviour {

	public Transform numberToDialFinalPosition;

	private List<Button> buttonList;
	private List<Button> buttonsToDial;
	private int nextButtonIndexToDial = 0;

	private List<NumberDialed> numberDialedDisplayList;

	private tk2dTextMesh numberToDial;
	private HintCounter hintCounter;


	// Use this for initialization
	void Start () {
		buttonList = new List<Button>(GetComponentsInChildren<Button>());
		buttonList.ForEach(delegate(Button obj) {
			obj.AddEventListener(gameObject);	
		});

		buttonsToDial = GenerateNRandomDialNumber(8);
		
		numberDialedDisplayList = UnityObjectHelper.FindObjectsByTypeAsList<NumberDialed>();

		numberToDial = transform.FindChild("numberToDial").GetComponent<tk2dTextMesh>();
		
		ResetTextMeshes();

		hintCounter = UnityObjectHelper.FindObjectByType<HintCounter>();
		hintCounter.AddEventListener(gameObject);
		hintCounter.SetTimeDuration(6);
	}

	private void InitButtonManager() {
	}

	private void ResetTextMeshes() {
		numberDialedDisplayList.ForEach(delegate(NumberDialed dialedText) {
			dialedText.SetText(string.Empty);
		});
		
		numberToDial.text = string.Empty;
		numberToDial.Commit();
	}

	public void InitializePhoneGame() {
		ActivatePhonePadInteraction();
		DisplayNumberToDial();
		MoveDownNumberToDial();
		ButtonsStartAnimation();

		hintCounter.ActiveHintCounter();
	}

	private void DisplayNumberToDial() {

		string buttonsValues = string.Empty;
		// Joins the key values in dialing order. For example, keys 0, 4, 1 and 7 show as "0417".
		for(int i = 0; i < buttonsToDial.Count; i++) {
			buttonsValues += buttonsToDial[i].buttonValue;
		}
		
		numberToDial.text = buttonsValues;
		numberToDial.Commit();
	}

	// Update is called once per frame
	void Update () {
	}

	private void OnButtonTouched(Button b) {
		// nextButtonIndexToDial points at the key still expected. Once it reaches the sequence
		// length, NumberDialed switches every key's collider off.
		if(b == buttonsToDial[nextButtonIndexToDial]) {
			RightButtonPressed(b);
		} else {
			WrongButtonPressed(b);
		}
		
	}

	private void MoveDownNumberToDial() {
		iTweenParams tweenProperties = new iTweenParams();
		tweenProperties.position = numberToDialFinalPosition.localPosition;
		tweenProperties.time = 1f;
		tweenProperties.isLocal = true;
		tweenProperties.easeType = iTween.EaseType.easeInOutCubic;
		
		iTween.MoveTo(numberToDial.gameObject, tweenProperties.ToHash());
	}

	public void ButtonsStartAnimation() {
		buttonList.ForEach(delegate (Button button) {
			button.PlayStartAnimation();		
		});
	}
	
	public void OnHintCounterTrigger() {
		TriggerHint();
	}

	private void TriggerHint() {
		buttonsToDial[nextButtonIndexToDial].PlayHintAnimation();
	}

	private void RightButtonPressed(Button b) {
		UpdateNumberDialedDisplay(b);

		b.RightButtonPressedAnimation();

		nextButtonIndexToDial++;

		// With eight keys the index runs from 1 to 8 here. Reaching 8 ends the game instead of
		// restarting the hint timer.
		if(nextButtonIndexToDial == buttonsToDial.Count) {
			hintCounter.DesactiveHintCounter();		
			this.NumberDialed();
		}else{
			DispatchMessage("OnButtonRight", this);		
			hintCounter.RestartHintCounter();
		}
	}

	private void UpdateNumberDialedDisplay(Button b) {
		foreach(NumberDialed numberDialedDisplay in numberDialedDisplayList) {
			string value = numberDialedDisplay.GetText() + b.buttonValue;
			
			numberDialedDisplay.SetText(value);
		}
	}

	private void WrongButtonPressed(Button b) {
		b.WrongButtonPressedAnimation();
		DispatchMessage("OnButtonWrong", this);
	}

	private void NumberDialed() {
		DesactivateButtons();
		DispatchMessage("OnNumberDialed", this);
	}

	/// <summary>
	/// The first entry is always the key whose value is "0". The other count-1 entries are random
	/// draws, and a draw of "#" or "*" is undone with i-- so it is retried. As a result, count 8
	/// yields exactly 8 entries.
	/// </summary>
	private List<Button> GenerateNRandomDialNumber(int count) {

		RandomList<Button> buttonsRandomList = new RandomList<Button>(buttonList);
		List<Button> buttonToDialList = new List<Button>();

		Button zeroButton = buttonList.Find(delegate(Button button) {
			return button.buttonValue == "0";
		});

		buttonToDialList.Add(zeroButton);

		for(int i = 1; i < count; i++) {
			Button randomButton = buttonsRandomList.GetAny();
			if(randomButton.buttonValue != "#" && randomButton.buttonValue != "*") {
				buttonToDialList.Add(randomButton);
			} else {
				i--;
            }

		}

		return buttonToDialList;
		
	}

	public void DesactivatePhonePadInteraction() {
		ResetButtonsState();
		DesactivateButtons();
	}

	private void ResetButtonsState() {
		foreach(Button button in buttonList) {
			button.SetButtonHighlighted(false);
		}
	}

	private void DesactivateButtons() {
		foreach(Button button in buttonList) {
			button.collider.enabled = false;
		}
	}

	public void ActivatePhonePadInteraction() {
		ActivateButtons();	
	}

	private void ActivateButtons() {
		foreach(Button button in buttonList) {
			button.collider.enabled = true;
		}
	}

}
