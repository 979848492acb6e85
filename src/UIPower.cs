/*
 * Drives one slot in the in-game powers bar: it shows a power's icon, sets sprites, button and
 * tweens for each STATUS, fills an overlay with the share of time left, and animates the slot out
 * when the power is removed. setPower picks the icon and hands off to SetStatus, UpdateData is
 * polled to refresh the fill, and isPowerEnd reports when the matching entry in the player's power
 * controller has run out. EnablePower marks the slot's entry in
 * UIGameController.GetPowersAvailability() as taken with 0, and OnFinishTween sets it back to 1
 * using the index RemovePower stored. While the removal tween runs, animating blocks further
 * removals and keeps isPowerEnd false.
 */
using UnityEngine;
using ws.winx.platform;

public class UIPower: MonoBehaviour {
	
	public UISprite icon = null;
	public UISprite iconOverlay = null;
	public UISprite ButtonBG = null;
	public UIButton button = null;
	public UISprite bolaBG = null;
	public UISprite bolaOverlay =null;
	public TweenAlpha tweenBlink = null;
	public GameObject goRebg = null;
	public UILabel labelDrinkNum = null;
	private int power = 0;
	public Color BGColor = Color.grey;

	public enum TYPE {
							/*GAMEPLAY*/
		DRINK,
		INITIAL_SHOT,
		INITIAL_PLUS_FIVE,
		CHECKPOINT,
		PW_JUMP,
		PW_MAGNET,
		PW_SHOOT,
		PW_2X_SCORE,
		PW_2X_COINS,
							/*Convenience*/
		NONE
	};
	
	/// <summary>
	/// Set only through setPower; NONE makes UpdateData return early and gives both icon layers an
	/// empty sprite name.
	/// </summary>
	private TYPE type = TYPE.NONE;
	
	public enum STATUS {
		WAITING_FOR_PRESS,
		ACTIVE,
		UNKNOWN,
		WAITING_TO_BECOME_ACTIVE,
		BLINKING,
		ENTRANCE
	};
	
	/// <summary>
	/// Starts as UNKNOWN, which SetStatus treats as no visual state: only goRebg is hidden.
	/// </summary>
	private STATUS status = STATUS.UNKNOWN;
	/// <summary>
	/// True from the start of a removal tween until OnFinishTween; RemovePower ignores calls while
	/// it is set, and isPowerEnd returns false.
	/// </summary>
	private bool animating = false;
	/// <summary>
	/// Filled by SavePosition and used as the starting point of SmoothlyTransitionToNewPosition.
	/// </summary>
	private Vector3 lastPosition;
	private Vector3 newPosition;
	
	/// <summary>
	/// Set true by Init and false by EnablePower.
	/// </summary>
	public bool isAvailable = false;
	
	/// <summary>
	/// Slot index stored by RemovePower and read by OnFinishTween to mark the slot free.
	/// </summary>
	private int indexInArray;
	
	/// <summary>
	/// Only sets fields: status becomes WAITING_TO_BECOME_ACTIVE without calling SetStatus, so no
	/// sprite changes until SetStatus or setPower runs.
	/// </summary>
	public void Init() {
		this.isAvailable = true;
		this.animating = false;
		this.status = STATUS.WAITING_TO_BECOME_ACTIVE;
	}
	
	/// <summary>
	/// Call before the layout moves this slot, so SmoothlyTransitionToNewPosition has the old
	/// position to start from.
	/// </summary>
	public void SavePosition() {
		this.lastPosition = this.transform.localPosition;
	}
	
	/// <summary>
	/// Takes the already updated local position as the target, snaps back to the saved position and
	/// tweens forward, so the slot slides from its old place to the new one over the given seconds.
	/// </summary>
	public void SmoothlyTransitionToNewPosition(float seconds) {
		Vector3 finalLocation = this.transform.localPosition;
		this.transform.localPosition = this.lastPosition;
		TweenPosition.Begin(this.gameObject, seconds, finalLocation);
	}
	
	/// <summary>
	/// Both overlays get the same amount, so the icon and its round background empty together; 1
	/// means full, as EnablePower passes.
	/// </summary>
	public void setPercent(float value) {
		this.iconOverlay.fillAmount = value;
		this.bolaOverlay.fillAmount = value ;
	}
	
	/// <summary>
	/// Each call first hides goRebg, so only WAITING_FOR_PRESS on a DRINK slot shows it again;
	/// UNKNOWN and ENTRANCE match no branch and change nothing else.
	/// </summary>
	public void SetStatus(STATUS newStatus) {
		this.status = newStatus;
		this.goRebg.SetActive(false);
		
		// ACTIVE: tinted background and icon with their fill overlays on, button off, both grown
		// to 1.4 scale over 0.2 s.
		if(status == STATUS.ACTIVE) {
			this.goRebg.SetActive(false);
			this.tweenBlink.gameObject.SetActive(false);
			this.bolaBG.enabled = true;
			this.bolaBG.color = BGColor;
			this.bolaOverlay.enabled = true;
			this.icon.enabled = true;
			this.icon.color = this.BGColor;
			this.iconOverlay.enabled = true;
			this.button.enabled = false;
			this.ButtonBG.enabled = false;
			
			TweenScale.Begin(this.bolaBG.gameObject,0.2f, new Vector3(1.4f, 1.4f, 1));
			TweenScale.Begin(this.icon.gameObject, 0.2f, new Vector3(1.4f, 1.4f, 1));
			
		}else if(status == STATUS.WAITING_FOR_PRESS) {
			// WAITING_FOR_PRESS: round background and overlays hidden, icon in full colour, button
			// and its background enabled; scales are set directly because ACTIVE or
			// WAITING_TO_BECOME_ACTIVE may have left them at 1.4.
			this.tweenBlink.gameObject.SetActive(false);
			this.bolaBG.enabled = false;
			this.bolaBG.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			this.bolaOverlay.enabled = false;
			this.icon.enabled = true;
			this.icon.color = Color.white;
			this.icon.transform.localScale = new Vector3(1.05f, 1.05f, 1.0f);
			this.iconOverlay.enabled = false;
			this.ButtonBG.enabled = true;
			this.ButtonBG.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
			this.ButtonBG.Update();
			this.button.enabled = true;
			
			// For a DRINK slot, fades goRebg in from alpha 0 over 0.2 s and shows the stock count
			// capped as text: 42 shows "42", 150 shows "+99".
			if(type == TYPE.DRINK) {
				this.goRebg.SetActive(true);
				UISprite sprite = goRebg.GetComponent<UISprite>();
				sprite.alpha = 0;
				TweenAlpha.Begin(goRebg,0.2f,1.0f);
				if(GlobalData.nSamarretes > 99) {
					this.labelDrinkNum.text = "+99";
				}else {
					this.labelDrinkNum.text = GlobalData.nSamarretes.ToString();
				}
			}
		}else if(status == STATUS.WAITING_TO_BECOME_ACTIVE) {
			// Same visuals as ACTIVE; only the scale tween is faster, 0.1 s instead of 0.2 s.
			this.tweenBlink.gameObject.SetActive(false);
			this.bolaBG.enabled = true;
			this.bolaBG.color = BGColor;
			this.bolaOverlay.enabled = true;
			this.icon.enabled = true;
			this.icon.color = BGColor;
			this.iconOverlay.enabled = true;
			this.button.enabled = false;
			this.ButtonBG.enabled = false;
			
			TweenScale.Begin(this.bolaBG.gameObject,0.1f, new Vector3(1.4f, 1.4f, 1));
			TweenScale.Begin(this.icon.gameObject, 0.1f, new Vector3(1.4f, 1.4f, 1));
		}else if(status == STATUS.BLINKING) {
			
			// BLINKING: like WAITING_FOR_PRESS, but the blink tween plays on a dark grey sprite at
			// 1.2 scale and the button stays disabled, so the slot cannot be pressed while
			// blinking.
			this.tweenBlink.gameObject.SetActive(true);
			this.tweenBlink.enabled = true;
			UISprite sprite = this.tweenBlink.gameObject.GetComponent<UISprite>();
			sprite.color = new Color(0.25f, 0.25f, 0.25f, 1.0f);
			sprite.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
			tweenBlink.PlayForward();
			this.bolaBG.enabled = false;
			this.bolaBG.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			this.bolaOverlay.enabled = false;
			this.icon.enabled = true;
			this.icon.color = Color.white;
			this.icon.transform.localScale = new Vector3(1.05f, 1.05f, 1.0f);
			this.iconOverlay.enabled = false;
			this.ButtonBG.enabled = true;
			this.ButtonBG.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
			this.button.enabled = false;
		}
		
	}
	
	public STATUS GetState() {
		return status;
	}
	
	/// <summary>
	/// True only for an ACTIVE slot whose matching power has stopped and whose removal tween is not
	/// running; each TYPE maps to one EPowerType, with PW_SHOOT and INITIAL_SHOT sharing
	/// P_HIGHARROW.
	/// </summary>
	public bool isPowerEnd() {
		if(status == STATUS.ACTIVE) {
			
			if(type == TYPE.PW_JUMP) {
				return (!Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_BOOTS)].IsActive && !this.animating);
			}
			
			if(type == TYPE.PW_2X_COINS) {
				return (!Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_X2COINS)].IsActive && !this.animating);
			}
			
			if(type == TYPE.PW_2X_SCORE) {
				return (!Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_X2SCORE)].IsActive && !this.animating);
			}
			
			if(type == TYPE.PW_MAGNET) {
				return (!Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_MAGNET)].IsActive && !this.animating);
			}
			
			if(type == TYPE.PW_SHOOT || type == TYPE.INITIAL_SHOT) {
				return (!Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_HIGHARROW)].IsActive && !this.animating);
			}
			
			// DRINK ends when its power state reports recharging rather than inactive; the entry
			// is cast to DrinkPowerState to read that flag.
			if(type == TYPE.DRINK) {
				return ((DrinkPowerState)Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_POTION)]).recharging && !this.animating;
			}
		}
		// Other statuses, and CHECKPOINT, INITIAL_PLUS_FIVE and NONE in any status, never report
		// an end.
		return false;
	}
	
	/// <summary>
	/// Stores the type, picks one sprite name for both icon layers and then applies the status;
	/// PW_SHOOT and INITIAL_SHOT share a sprite, and NONE leaves the name empty.
	/// </summary>
	public void setPower(TYPE value, STATUS newStatus) {
		type = value;
		string elementNamePrefix = string.Empty;
		this.goRebg.SetActive(false);
		
		if(value == TYPE.PW_JUMP) {
			elementNamePrefix = "jump";
		}else if(value == TYPE.PW_2X_COINS) {
			elementNamePrefix = "x2_coins";
		}else if(value == TYPE.PW_2X_SCORE) {
			elementNamePrefix = "x2";
		}else if(value == TYPE.PW_MAGNET) {
			elementNamePrefix = "iman";
		}else if(value == TYPE.PW_SHOOT) {
			elementNamePrefix = "balon_volador";
		}else if(value == TYPE.CHECKPOINT) {
			elementNamePrefix = "boton_checkpoint";
		}else if(value == TYPE.DRINK) {
			elementNamePrefix = "energy_drink";
		}else if(value == TYPE.INITIAL_PLUS_FIVE) {
			elementNamePrefix = "cinco";
		}else if(value == TYPE.INITIAL_SHOT) {
			elementNamePrefix = "balon_volador";
		}else if(value == TYPE.NONE) {
			elementNamePrefix = string.Empty;
		}
		
		icon.spriteName = elementNamePrefix;
		iconOverlay.spriteName = elementNamePrefix;
		
		SetStatus(newStatus);
		
	}
	
	public TYPE getPower() {
		return type;
	}
	
	/// <summary>
	/// Shrinks the slot to 0.2 scale over 0.1 s. The index is stored before the animating check, so
	/// a call during a running removal only replaces the index that OnFinishTween will free.
	/// </summary>
	public void RemovePower( int index) {
		this.indexInArray = index;
		if(this.animating) return;
		if(status == STATUS.ACTIVE) {
			
			TweenScale sTween = TweenScale.Begin(this.bolaBG.gameObject, 0.1f, new Vector3(0.2f, 0.2f, 1));
			TweenScale.Begin(this.icon.gameObject, 0.1f, new Vector3(0.2f, 0.2f, 1));
			// Replacing the list leaves exactly two callbacks on this tween: OnFinishTween resets
			// the slot, then the game UI's RepositionTableHandler lays out the bar again.
			sTween.onFinished = null;
			sTween.onFinished = new System.Collections.Generic.List<EventDelegate>(2);
			sTween.onFinished.Add(new EventDelegate(this, "OnFinishTween"));
			sTween.onFinished.Add(new EventDelegate(GlobalData.ui.uiGame, "RepositionTableHandler"));
			this.animating = true;
			
		}else if(status == STATUS.WAITING_FOR_PRESS) {
			// This status has the round background hidden, so the button background shrinks
			// instead and the callbacks hang on the icon tween.
			TweenScale sTween = TweenScale.Begin(this.icon.gameObject, 0.1f, new Vector3(0.2f, 0.2f, 1));
			TweenScale.Begin(this.ButtonBG.gameObject, 0.1f, new Vector3(0.2f, 0.2f, 1));
			sTween.onFinished = null;
			sTween.onFinished = new System.Collections.Generic.List<EventDelegate>(2);
			sTween.onFinished.Add(new EventDelegate(this, "OnFinishTween"));
			sTween.onFinished.Add(new EventDelegate(GlobalData.ui.uiGame, "RepositionTableHandler"));
			this.animating = true;
		}else if(status == STATUS.BLINKING) {
			TweenScale sTween = TweenScale.Begin(this.bolaBG.gameObject, 0.1f, new Vector3(0.2f, 0.2f, 1));
			TweenScale.Begin(this.icon.gameObject, 0.1f, new Vector3(0.2f, 0.2f, 1));
			sTween.onFinished = null;
			sTween.onFinished = new System.Collections.Generic.List<EventDelegate>(2);
			sTween.onFinished.Add(new EventDelegate(this, "OnFinishTween"));
			sTween.onFinished.Add(new EventDelegate(GlobalData.ui.uiGame, "RepositionTableHandler"));
			this.animating = true;
		}else {
			// Any other status, including UNKNOWN, gets the same shrink as ACTIVE.
			TweenScale sTween = TweenScale.Begin(this.bolaBG.gameObject, 0.1f, new Vector3(0.2f, 0.2f, 1));
			TweenScale.Begin(this.icon.gameObject, 0.1f, new Vector3(0.2f, 0.2f, 1));
			sTween.onFinished = null;
			sTween.onFinished = new System.Collections.Generic.List<EventDelegate>(2);
			sTween.onFinished.Add(new EventDelegate(this, "OnFinishTween"));
			sTween.onFinished.Add(new EventDelegate(GlobalData.ui.uiGame, "RepositionTableHandler"));
			this.animating = true;
		}
	}
	
	public bool isAnimating() {
		return this.animating;
	}
	
	/// <summary>
	/// Runs when the removal tween ends: destroys the scale tween components on the three sprites,
	/// frees the stored slot index, clears the icon through NONE and UNKNOWN, then hides the slot.
	/// </summary>
	private void OnFinishTween() {
		if(this.bolaBG.gameObject.GetComponent<TweenScale>() != null)
			Destroy(this.bolaBG.gameObject.GetComponent<TweenScale>());
		if(this.icon.gameObject.GetComponent<TweenScale>() != null)
			Destroy(this.icon.gameObject.GetComponent<TweenScale>());
		if(this.ButtonBG.gameObject.GetComponent<TweenScale>() != null)
			Destroy(this.ButtonBG.gameObject.GetComponent<TweenScale>());
		// 1 marks the slot free; EnablePower writes 0 when taking it.
		UIGameController.GetPowersAvailability()[this.indexInArray] = 1;
		this.setPower(TYPE.NONE, STATUS.UNKNOWN);
		// Cleared before the object is disabled, so a later RemovePower on this slot is not
		// ignored.
		this.animating = false;
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Shows the slot, applies type and status, starts at a full fill and marks the given index
	/// taken; RemovePower with the same index gives it back.
	/// </summary>
	public void EnablePower(TYPE theType, STATUS theStatus, int index) {
		this.gameObject.SetActive(true);
		this.setPower(theType, theStatus);
		this.setPercent(1.0f);
		this.isAvailable = false;
		UIGameController.GetPowersAvailability()[index] = 0;
	}
	
	/// <summary>
	/// Sets the fill to the power's TimeRemaining divided by its full duration from GlobalData, so
	/// 4 s left of 10 s gives 0.4. When the power has no time left, or for CHECKPOINT and
	/// INITIAL_PLUS_FIVE, the fill stays at 1.
	/// </summary>
	public void UpdateData() {
		
		if(type == TYPE.NONE) return;
		float percent = 1.0f;
		if(type == TYPE.PW_SHOOT || type == UIPower.TYPE.INITIAL_SHOT) {
			if(Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_HIGHARROW)].TimeRemaining > 0.0f) {
				float shootDuration;
				// Duration comes from GlobalData when powerShootNormal is set, otherwise a fixed
				// 15 s.
				if(GlobalData.powerShootNormal) {
					shootDuration = GlobalData.GetPowerDuration(GlobalData.POWER_SHOOT);
				}else {
					shootDuration = 15.0f;
				}
				// The divisor t is the root of initialPos.y + g·t + a·t²/2 = 0, with a taken from
				// the duration. For 15 s and a player at y 0: a = -35/8.5 ≈ -4.12, height 0.7,
				// roots ≈ -0.02 and ≈ 17.02, so t ≈ 17.02 and 8.5 s left gives a fill of about
				// 0.5.
				float g = 35;
				float a = -g/((shootDuration+2.0f)*0.5f);
				Vector3 initialPos = Game.Instance.playerController.transform.position + Vector3.up*0.7f;
				float t1 = (-g + Mathf.Sqrt(g*g - 2.0f*a*initialPos.y)) / a;
				float t2 = (-g - Mathf.Sqrt(g*g - 2.0f*a*initialPos.y)) / a;
				float t;
				// With a below zero, t1 is negative for a positive height and t2 is taken; t1 is
				// used only when the height is below zero.
				if(t1 > 0) {
					t = t1;
				}else {
					t = t2;
				}
				
				percent = Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_HIGHARROW)].TimeRemaining/t;
			}
		} else if(type == TYPE.PW_MAGNET) {
			if(Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_MAGNET)].TimeRemaining > 0.0f) {
				percent = Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_MAGNET)].TimeRemaining/GlobalData.GetPowerDuration(GlobalData.POWER_MAG);
			}
		} else if(type == TYPE.PW_JUMP) {
			if(Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_BOOTS)].TimeRemaining > 0.0f) {
				percent = Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_BOOTS)].TimeRemaining/GlobalData.GetPowerDuration(GlobalData.POWER_JUMP);
			}
		} else if(type == TYPE.PW_2X_SCORE) {
			if(Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_X2SCORE)].TimeRemaining > 0.0f) {
				percent = Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_X2SCORE)].TimeRemaining/GlobalData.GetPowerDuration(GlobalData.POWER_2XSCORE);
			}
		} else if(type == TYPE.PW_2X_COINS) {
			if(Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_X2COINS)].TimeRemaining > 0.0f) {
				percent = Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_X2COINS)].TimeRemaining/GlobalData.GetPowerDuration(GlobalData.POWER_2XCOIN);
			}
		} else if(type == TYPE.DRINK) {
			if(Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_POTION)].TimeRemaining > 0.0f) {
				// DRINK divides by GlobalData.samarretaDuration rather than a GetPowerDuration
				// value.
				percent = Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_POTION)].TimeRemaining/GlobalData.samarretaDuration;
			}
		}
		setPercent(percent);
	}
}
