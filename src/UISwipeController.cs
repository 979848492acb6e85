/*
 * Shows one gesture prompt at a time, either an animated arrow for a swipe or a text label for a
 * tap, and records the expected gesture as a single character in currentAction. The tutorial calls
 * shouldMoveTutorial with the player's input to check that input against the prompt. Reset and
 * RemoveSwipeGUI hide every prompt and clear the expected gesture.
 */
using UnityEngine;

public class UISwipeController : UIPanelGeneric {

	public UISprite spriteLeft;
	public UISprite spriteRight;
	public UISprite spriteUp;
	public UISprite spriteDown;

	public TweenPosition leftTween;
	public TweenPosition rightTween;
	public TweenPosition upTween;
	public TweenPosition downTween;

	public UILabel labelTap;

	public Color colorTutorialSwipe;
	public Color colorPenaltySwipe;
	public Color colorBgTutorialSwipe;
	public Color colorBgPenaltySwipe;

	/// <summary>
	/// Holds the expected gesture: ' ' means none, '&lt;' '&gt;' 'v' '^' are the swipes, '.' is a
	/// tap and 's' is the shirt tap.
	/// </summary>
	private char currentAction;

	public override void Reset()
	{
		currentAction = ' ';
		RemoveSwipeGUI();
	}

	public bool isThereAction()
	{
		return !(currentAction == ' ');
	}

	public void ShowSwipeGUI(InputManager.INPUT type, bool tutorial)
	{
		// Hides every prompt first so that only the one chosen below is visible. An input type
		// outside the six cases leaves all prompts hidden but keeps the previous currentAction.
		spriteLeft.gameObject.SetActive(false);
		spriteRight.gameObject.SetActive(false);
		spriteDown.gameObject.SetActive(false);
		spriteUp.gameObject.SetActive(false);
		labelTap.gameObject.SetActive(false);

		switch(type)
		{
		case InputManager.INPUT.SWIPE_LEFT:
			// Swipe arrows use soft clipping, and each tween restarts from its start before
			// playing. The colour marks a tutorial prompt or a penalty prompt.
			this.myPanel.clipping = UIDrawCall.Clipping.SoftClip;
			spriteLeft.gameObject.SetActive(true);
			leftTween.ResetToBeginning();
			spriteLeft.color = (tutorial ? colorTutorialSwipe : colorPenaltySwipe);
			leftTween.Play();
			currentAction = '<';
			break;
		case InputManager.INPUT.SWIPE_RIGHT:
			this.myPanel.clipping = UIDrawCall.Clipping.SoftClip;
			spriteRight.gameObject.SetActive(true);
			rightTween.ResetToBeginning();
			spriteRight.color = (tutorial ? colorTutorialSwipe : colorPenaltySwipe);
			rightTween.Play();
			currentAction = '>';
			break;
		case InputManager.INPUT.SWIPE_DOWN:
			this.myPanel.clipping = UIDrawCall.Clipping.SoftClip;
			spriteDown.gameObject.SetActive(true);
			downTween.ResetToBeginning();
			spriteDown.color = (tutorial ? colorTutorialSwipe : colorPenaltySwipe);
			downTween.Play();
			currentAction = 'v';
			break;
		case InputManager.INPUT.SWIPE_UP:
			this.myPanel.clipping = UIDrawCall.Clipping.SoftClip;
			spriteUp.gameObject.SetActive(true);
			upTween.ResetToBeginning();
			spriteUp.color = (tutorial ? colorTutorialSwipe : colorPenaltySwipe);
			upTween.Play();
			currentAction = '^';
			break;
		case InputManager.INPUT.TAP:
			// Tap prompts switch clipping off and show a localized text instead of an arrow.
			this.myPanel.clipping = UIDrawCall.Clipping.None;
			labelTap.gameObject.SetActive(true);
			labelTap.text = LocaleManager.getLiteral("tap_info");
			currentAction='.';
			break;
		case InputManager.INPUT.TAP_SHIRT:
			this.myPanel.clipping = UIDrawCall.Clipping.None;
			labelTap.gameObject.SetActive(true);
			labelTap.text = LocaleManager.getLiteral("use_shirt_info");
			currentAction='s';
			break;
		}
	}

	/// <summary>
	/// True only when the input matches the prompt on screen; for example, SWIPE_UP returns true
	/// only after an up prompt. Any other input, or no prompt, gives false.
	/// </summary>
	public bool shouldMoveTutorial(InputManager.INPUT action)
	{
		switch(action)
		{
		case InputManager.INPUT.SWIPE_LEFT:
			return currentAction == '<';
		case InputManager.INPUT.SWIPE_RIGHT:
			return currentAction == '>';
		case InputManager.INPUT.SWIPE_DOWN:
			return currentAction == 'v';
		case InputManager.INPUT.SWIPE_UP:
			return currentAction == '^';
		case InputManager.INPUT.TAP:
			return currentAction == '.';
		case InputManager.INPUT.TAP_SHIRT:
			return currentAction == 's';
		}
		return false;
	}

	public void RemoveSwipeGUI()
	{
		currentAction = ' ';
		spriteLeft.gameObject.SetActive(false);
		spriteRight.gameObject.SetActive(false);
		spriteDown.gameObject.SetActive(false);
		spriteUp.gameObject.SetActive(false);
		labelTap.gameObject.SetActive(false);
	}
}
