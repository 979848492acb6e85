/*
 * Shows the revive offer after the player dies: a five-second countdown during which the player
 * can pay cups, watch an awarded video or skip, with a not-enough-cups panel offering a purchase.
 * ShowAndStartTimer prices the revive and lays out the panel, and Update runs the countdown and
 * ends the run at zero. Each path that revives or ends the run calls Reset, which stops the
 * countdown through the active flag. The countdown pauses while the not-enough panel or a video is
 * open.
 */
using UnityEngine;

public class UISaveMe : UIPanelGeneric {

    public UISprite spriteNotEnough = null;
    public UISprite spriteSaveMe = null;
    public GameObject tutorialSave = null;
    public UISprite spriteProgress = null;
    public UILabel labelTotalCups = null;
    public UILabel labelRequiredCups = null;
    public UILabel labelBuyButton = null;
    public GameObject labelOr;
    public GameObject goButtonVideo =null;
    public GameObject goOr;

    /// <summary>
    /// Countdown length in seconds; currentTime runs from here down to zero.
    /// </summary>
    float totalTime = 5.0f;
    float currentTime = 0.0f;
    /// <summary>
    /// The countdown runs only while this is true and neither isNotEnoughWindowAvtive nor
    /// watchingVideo is set.
    /// </summary>
    bool active;
    bool isNotEnoughWindowAvtive = false;
    int costSave;
    bool watchingVideo = false;

    public void UpdateLabelCups() {
        // Totals above 99,999,999 show the limit with a leading "+" instead of the real count.
        int limit = 99999999;
        if (GlobalData.totalCups > limit)
            labelTotalCups.text = "+" + LocaleManager.formatNumber(limit);
        else
            labelTotalCups.text = LocaleManager.formatNumber(GlobalData.totalCups);
    }

    /// <summary>
    /// Hides the tutorial and both windows and stops the countdown.
    /// </summary>
    public override void Reset() {
        tutorialSave.SetActive(false);
        spriteNotEnough.gameObject.SetActive(false);
        spriteSaveMe.gameObject.SetActive(false);
        active = false;
        isNotEnoughWindowAvtive = false;
    }
    
    public void ShowAndStartTimer() {

        // Clears the powers bar before the offer appears.
        GlobalData.ui.uiGame.RemoveAllGUIPowers();
        watchingVideo = false;
        spriteSaveMe.gameObject.SetActive(true);
        spriteNotEnough.gameObject.SetActive(false);
        spriteProgress.fillAmount = 1.0f;
        currentTime = totalTime;

        int limit = 99999999;
        if (GlobalData.totalCups > limit)
            labelTotalCups.text = "+" + LocaleManager.formatNumber(limit);
        else
            labelTotalCups.text = LocaleManager.formatNumber(GlobalData.totalCups);

        // A revive is free when score divided by xMult is at most 30: score 240 with xMult 8 gives
        // 30 and costs nothing, score 248 gives 31 and costs GetCupsSaveMe(). The xMult check
        // keeps the division away from zero.
        if ((GlobalData.xMult > 0.1f) && (GlobalData.score / GlobalData.xMult <= 30.0f)) {
            this.costSave = 0;
        }else {
            this.costSave = GlobalData.GetCupsSaveMe();            
        }
        
        if (this.costSave == 0)
            labelRequiredCups.text = LocaleManager.getLiteral("FREE");
        else
            labelRequiredCups.text = costSave.ToString();

        active = true;

        // The first revive ever shows the tutorial and keeps the countdown stopped, so the player
        // cannot lose it to the timer.
        if (!GlobalData.DidUseSaveMe())
        {
            tutorialSave.SetActive(true);
            active = false;
        }


        if (!tutorialSave.activeSelf)
        {
            // The video choice appears only when intent is 1, the revive is not free and a video
            // is ready; the panel grows from 195 to 286 to fit it.
            if (GlobalData.intent == 1 && costSave != 0 && AdVideoManager.isAwardedVideoAvailable())
            {
                spriteSaveMe.height = 286;
                spriteSaveMe.Update();
                goOr.SetActive(true);
                labelOr.SetActive(true);
                goButtonVideo.SetActive(true);
            }
            else
            {
                spriteSaveMe.height = 195;
                spriteSaveMe.Update();
                goOr.SetActive(true);
                labelOr.SetActive(false);
                goButtonVideo.SetActive(false);
            }
        }
        else
        {
            spriteSaveMe.height = 195;
            spriteSaveMe.Update();
            goOr.SetActive(false);
            goButtonVideo.SetActive(false);
        }

    }

    public void ButtonBuyCupsClicked() {
        string product = InAppCore.getProductList()[1].name_id;
        InAppCore.RequestPurchase(product);
    }

    public void ButtonSaveMeClicked() {
        // Revives when the player has enough cups, the tutorial is showing, or economyDebug is on;
        // otherwise the not-enough panel opens.
        if (GlobalData.totalCups >= this.costSave || tutorialSave.activeSelf || GlobalData.instance.economyDebug) {
            if (tutorialSave.activeSelf) {
                // During the tutorial the balance is topped up to the cost, so the deduction below
                // leaves it at zero, and the first use is recorded.
                if (GlobalData.totalCups < this.costSave)
                    GlobalData.totalCups = this.costSave;
                GlobalData.SaveDidUseSaveMe();
            }

            if (!GlobalData.instance.economyDebug) {
                GlobalData.totalCups -= costSave;
                // Clamped at zero before saving.
                GlobalData.totalCups = Mathf.Clamp(GlobalData.totalCups, 0, int.MaxValue);

                GlobalData.SaveCups();

                // intent grows only when cups were spent; ShowAndStartTimer reads it to decide on
                // the video choice.
                if (costSave != 0) {
                    mobileIntegration.trackEvent("Trofeos Gastados", "Revivir", "-Intento-" + GlobalData.intent, costSave);
                    GlobalData.intent++;
                }else
                    mobileIntegration.trackEvent("Trofeos Gastados", "Revivir", "-Gratis", costSave);
            }

            Reset();
            Game.Instance.worldGenerator.Ressurrect();
        } else {
            ShowNotEnoughWindow();
        }

    }

    public void ButtonSkipWait() {

        mobileIntegration.trackEvent("InGame Acciones", "Pulsación", "Acciones-Pulsacion-Muerte-Temporizador", 0);
        // Reset stops Update's countdown, so only this call ends the run.
        currentTime = -1.0f;
        Reset();
        GlobalData.RunEnded();

    }

    private void ShowNotEnoughWindow() {
        // Shows the price of product 1, the same product ButtonBuyCupsClicked requests, wrapped in
        // NGUI colour tags.
        this.labelBuyButton.text = "BUY\n[ffff00]" + InAppCore.getProductList()[1].price+"[-]";
        spriteNotEnough.gameObject.SetActive(true);
        spriteSaveMe.gameObject.SetActive(false);
        isNotEnoughWindowAvtive = true;
    }

    /// <summary>
    /// Returns to the offer, so the paused countdown resumes where it stopped, and refreshes the
    /// cup total.
    /// </summary>
    public void CloseNotEnoughWindow() {

        spriteNotEnough.gameObject.SetActive(false);
        spriteSaveMe.gameObject.SetActive(true);
        isNotEnoughWindowAvtive = false;
        int limit = 99999999;
        if (GlobalData.totalCups > limit)
            labelTotalCups.text = "+" + LocaleManager.formatNumber(limit);
        else
            labelTotalCups.text = LocaleManager.formatNumber(GlobalData.totalCups);
    }

    void Update() {
        if (active && !isNotEnoughWindowAvtive && !watchingVideo) {
            currentTime -= Time.deltaTime;
            // Progress shrinks with the time left: after 2.5 s of 5 it is at 0.5.
            spriteProgress.fillAmount = currentTime / totalTime;

            if (currentTime <= 0) {
                Reset();
                GlobalData.RunEnded();
            }
        }
    }
	
	/// <summary>
	/// Pauses the countdown; the award callback counts an attempt in intent and revives.
	/// watchingVideo is cleared again only by ShowAndStartTimer.
	/// </summary>
	public void ButtonWatchVideo(){
		this.watchingVideo = true;
		AdVideoManager.ShowAwardedVideo(delegate(string name, int n) {
			Debug.Log("Award saveme for viewing video");
			GlobalData.intent++;
			Reset();
			Game.Instance.worldGenerator.Ressurrect();
		});
	}
}
