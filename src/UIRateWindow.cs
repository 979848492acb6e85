/*
 * Runs a three-step rating dialog: a like on step1 opens GlobalData.url_app_full and jumps to
 * step3, a dislike shows the feedback form on step2, whose text is mailed through SocialUtil.
 * shouldReceiveGB records that the player rated or sent feedback, and closing the window then
 * switches the UI to the MYSTERY state.
 */
using UnityEngine;
using ws.winx.platform;

public class UIRateWindow : MonoBehaviour {
	public GameObject step1;
	public GameObject step2;
	public GameObject step3;
	public UILabel inputField;
	
	private bool shouldReceiveGB;
	
	/// <summary>
	/// Ends with only step1 visible and the localized placeholder in the input; clearing the flag
	/// means a reopened window grants nothing until a new rating.
	/// </summary>
	public void Reset() {
		this.shouldReceiveGB = false;
		this.step1.SetActive(true);
		this.step2.SetActive(true);
		this.step3.SetActive(false);
		this.inputField.text = LocaleManager.getLiteral("type_your_msg_here");
		this.step2.SetActive(false);
	}
	
	public void OnButtonRateDontLike(){
		NextStep(2);
	}
	
	public void OnButtonRateLike(){
		Application.OpenURL(GlobalData.url_app_full);
		this.shouldReceiveGB = true;
		NextStep(3);
	}
	
	public void OnButtonRateClose() {
		this.gameObject.SetActive(false);
		if(this.shouldReceiveGB)
			GlobalData.ui.SetState(UI.STATE.MYSTERY, 0, 0, 0);
	}
	
	public void OnSubmintReason(){
		// The flag is set and step3 shown only when SendMail reports success; otherwise the form
		// stays open.
		if (SocialUtil.GetInstance().SendMail ("feedback.test@mailer.example", "feedback.test@mailer.example", "<SMTP_PASSWORD>", "feedback@studio.example", "Soccer Runner: FEEDBACK", inputField.text))
		{
			shouldReceiveGB = true;
			NextStep(3);
		}
	}
	
	/// <summary>
	/// Steps other than 2 and 3 change nothing.
	/// </summary>
	private void NextStep(int step){
		if(step == 2){
			this.step3.SetActive(false);
			this.step1.SetActive(false);
			this.step2.SetActive(true);
		}
		if(step == 3){
			this.step3.SetActive(true);
			this.step1.SetActive(false);
			this.step2.SetActive(false);
		}
	}
}
