/*
 * Keeps the shirt button in step with GlobalData's shirt stock and timers: Refresh shows the
 * count, enables the button only when a shirt can be used, fills the overlay while one is active
 * and starts a blink while one recharges. ShowEntrance replays the entrance fade and scale, and
 * EntranceFinished hides its sprite again.
 */
using UnityEngine;

public class UIShirtButton : MonoBehaviour {

	public TweenScale tweenScale = null;
	public TweenAlpha tweenAlpha = null;
	
	public UIButton button = null;
	
	public UISprite spriteBase = null;
	public UILabel labelNumber = null;
	public UISprite spriteOverlay = null;
	
	public TweenColor blinkTween = null;
	public UISprite blinkSprite = null;
	
	public TweenAlpha tAlphaEntrance = null;
	public TweenScale tScaleEntrance = null;
	public UISprite spriteEntrance = null;
    public TweenScale parentTweenScale = null;

	/// <summary>
	/// Makes Refresh start the blink once per recharge rather than on every call; the first two
	/// branches reset it.
	/// </summary>
	private bool blinking = false;

	public void Refresh () {        
        this.collider.enabled = true;
        spriteBase.enabled = true;

        NGUITools.SetActiveChildren(this.gameObject, true);
		
		// Counts above 999 show as "+999".
		if(GlobalData.nSamarretes  > 999) {
			labelNumber.text = "+999"; 
		}else {
			labelNumber.text = GlobalData.nSamarretes.ToString();
		}
		
		// Usable only when a shirt is owned and none is active or recharging. With no shirts and
		// neither flag set, no branch runs and the button keeps its earlier state.
		if(!GlobalData.samarretaActive && !GlobalData.samarretaRecharging && GlobalData.nSamarretes > 0) {
			this.button.isEnabled = true;
			blinkTween.enabled = false;
			blinkSprite.enabled = false;
			blinking = false;
			spriteOverlay.fillAmount = 0.0f;
		}else if(GlobalData.samarretaActive) {
			blinkTween.enabled = false;
			blinkSprite.enabled = false;
			blinking = false;
			this.button.isEnabled=false;
			spriteEntrance.enabled = false;
			// The overlay fills as the active shirt runs down: 3 s into a 10 s duration gives 0.7.
			spriteOverlay.fillAmount = 1.0f - GlobalData.timeSamarreta/GlobalData.samarretaDuration;
		}else if(GlobalData.samarretaRecharging) {
			blinkSprite.enabled = true;
			this.button.isEnabled=false;
			if(!blinking) {
				blinkTween.PlayForward();
				blinking = true;
			}
			spriteOverlay.fillAmount = 0.0f;
		}
	}
	
	public void EntranceFinished() {
		spriteEntrance.enabled = false;
	}
	
	public void ShowEntrance() {
		spriteEntrance.enabled = true;
		tAlphaEntrance.ResetToBeginning();
		tScaleEntrance.ResetToBeginning();
		tAlphaEntrance.PlayForward();
		tScaleEntrance.PlayForward();
	}
}
