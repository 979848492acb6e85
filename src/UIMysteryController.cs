/*
 * Runs the mystery golden ball panel. Reset puts it in its closed state, with every prize hidden
 * and shrunk. Update acts only while the UI is in the MYSTERY state and waits for a tap. The first
 * tap spends a golden ball, plays the explosion, draws a prize with GetPrize and then an amount
 * for it, awards it through GlobalData and reveals its sprite and labels. The next tap calls Reset
 * for another opening while golden balls remain, or else saves and returns to HOME. While the
 * probabilities popup is open, taps are blocked and the shirt sprite is hidden until the popup
 * closes.
 */
using UnityEngine;

/*
 * Clase que controla el mystery panel
 */
public class UIMysteryController : UIPanelGeneric {

	// referencías a los objetos que usaré
	public ParticleSystem fxExplosion;
	public UISprite spriteGB, spritePlus5, spriteCup, spriteCoins, spriteShoot;
	public UILabel labelNumCoinsReward, labelCoinsType;
	public UISprite spritePopup, spriteFlare;
	public Animator drinkAnim;
	public UILabel labelNameShot, labelNamePlus5, labelNameCup, labelText, labelCups, labelCoins;
    public GameObject spriteShirt;
    public UILabel labelNumShirtsReward;
    /// <summary>
    /// Static flag that only picks "Store" or "Ingame" in the tracked event labels; Update clears
    /// it after each opening, so it covers one opening.
    /// </summary>
    public static bool isGoldenBallStore = false;

    /// <summary>
    /// False while the golden ball waits to be opened; the tap in Update branches on it, and Reset
    /// sets it back to false.
    /// </summary>
    bool opened;	// indica si ya s'ha obert la hucha o no
	/// <summary>
	/// Start scale for prize sprites: Reset snaps them to it with zero-time tweens, and a reveal
	/// tweens them to Vector3.one in 0.3 s.
	/// </summary>
	Vector3 scaleBig = new Vector3(0.1f, 0.1f, 1);
    /// <summary>
    /// Shirt sprite's active state when the probabilities popup opened, so closing the popup shows
    /// the shirt again only if it was shown before.
    /// </summary>
    bool wasShirtOpen;

    /// <summary>
    /// Prize kinds drawn by GetPrize; each case in Update has its own amounts and reveal.
    /// </summary>
    public enum PRIZE { PLUS, COINS_HANDFUL, COINS_BAG, SHOOT, CUP , SHIRT}

	// Funció que reseteja el panel i l'obre des de 0
	public override void Reset()
	{
		// explosion partícules
		fxExplosion.Clear ();
		fxExplosion.Stop ();

		spriteGB.enabled = true;
		spriteFlare.enabled = true;

		NGUITools.SetActiveChildren (spritePopup.gameObject, false);
		spritePopup.enabled = false;

		// reseteujem tots els premis
		TweenScale.Begin (spritePlus5.gameObject, 0, scaleBig);
		// Zero-duration tweens apply scale and alpha at once, so every prize is hidden before the
		// next opening.
		TweenScale.Begin (spriteCup.gameObject, 0, scaleBig);
		TweenScale.Begin (spriteCoins.gameObject, 0, scaleBig);
		TweenScale.Begin (spriteShoot.gameObject, 0, scaleBig);
		TweenAlpha.Begin (spritePlus5.gameObject, 0, 0);
        labelNumShirtsReward.alpha = 0;
        // The shirt prize is hidden by deactivating its GameObject rather than by alpha, and the
        // popup buttons save and restore that active state.
        spriteShirt.SetActive(false);
		TweenAlpha.Begin (spriteCup.gameObject, 0, 0);
		TweenAlpha.Begin (spriteCoins.gameObject, 0, 0);
		labelNumCoinsReward.alpha = 0;
		labelCoinsType.alpha = 0;
		labelNameShot.alpha = 0;
		labelNamePlus5.alpha = 0;
		labelNameCup.alpha = 0;
		TweenAlpha.Begin (spriteShoot.gameObject, 0, 0);


		labelText.text = LocaleManager.getLiteral ( "touch_to_open_mystery_gb" );
		// Cleared so the next tap opens a new prize; the totals are refreshed because a previous
		// opening may have changed them.
		opened = false;
		UpdateCupAndCoins ();
	}

	// Funció cridada a cada frame
	void Update ()
	{
		// Flare rotation and tap handling run only while the UI is in the MYSTERY state.
		if (GlobalData.ui.getState () != UI.STATE.MYSTERY )
			return;

        // cada vegada que es rota s'ha de fer quan aquesta animació estigui activada
        if (spriteFlare.enabled)
            spriteFlare.transform.Rotate (0, 0, 90 * Time.deltaTime, Space.Self);

		// gestió de l'input
		InputManager.MyInput inputAdded = InputManager.getMyInput ();
		if (inputAdded != null && inputAdded.input == InputManager.INPUT.TAP) {
			// Taps are ignored while the probabilities popup is open; otherwise the tap is removed
			// from InputManager before it is handled.
			if (!spritePopup.enabled) {
				InputManager.remove (inputAdded);

				// En funció de si està oberta o no es torna a reseterajr o es torna a cridar el main menú
				if (!opened) {
					// obrim la hucha

					if( GlobalData.goldenBalls > 0 )
						GlobalData.goldenBalls--;

					// goldenBalls has dropped by one only if it was positive, so a count of zero
					// still gives a prize.
					opened = true;

					spriteGB.enabled = false;

					// explosion barreja gb amb hucha
					fxExplosion.Clear ();
					fxExplosion.Play ();

					// Each case draws its amount with a further roll, awards it, reveals its
					// sprite and labels, and reports two tracking events.
					switch (GetPrize ()) 
					{
					case PRIZE.COINS_HANDFUL:
						TweenScale.Begin (spriteCoins.gameObject, .3f, Vector3.one);
						TweenAlpha.Begin (spriteCoins.gameObject, .2f, 1);
						
						int numCoins_1;
						// Handful tiers: a roll up to 0.20 gives 200 coins (20%), up to 0.50 gives
						// 300 (30%), and above that 400 (50%); e.g. 0.35 awards 300.
						float rd1 = Random.Range (0f, 1f);
						if (rd1 <= 0.20f) {
							numCoins_1 = 200;
						} else if (rd1 <= 0.50f) {
							numCoins_1 = 300;
						} else {
							numCoins_1 = 400;
						}
						GlobalData.AwardCoins (numCoins_1);
						labelCoinsType.text = LocaleManager.getLiteral ("handful_of_coins");
						labelCoinsType.alpha = 1;
						labelNumCoinsReward.text = "+" + LocaleManager.formatNumber (numCoins_1);
						labelNumCoinsReward.alpha = 1;

						mobileIntegration.trackEvent ("Surprise Balls", "Recibir Coins", "SurpriseBall-" + numCoins_1 + "-Handfull-Coins", numCoins_1);
						mobileIntegration.trackEvent ("Coins Recibidas", "Surprise Ball", "Recibir-SurpriseBall-" + numCoins_1 + "-Handfull-Coins", numCoins_1);
						break;
					case PRIZE.COINS_BAG:
						TweenScale.Begin (spriteCoins.gameObject, .3f, Vector3.one);
						TweenAlpha.Begin (spriteCoins.gameObject, .2f, 1);

						int numCoins_2;
						// Bag tiers by cumulative bound: 500 at 45%, 600 at 25%, 800 at 15%, 1000
						// at 10%, 1500 at 4% and 2000 at 1%; e.g. 0.9 lands in the 1000 band.
						float rd2 = Random.Range (0f, 1f);
						if (rd2 <= 0.45f) {
							numCoins_2 = 500;
						} else if (rd2 <= 0.70f) {
							numCoins_2 = 600;
						} else if (rd2 <= 0.85f) {
							numCoins_2 = 800;
						} else if (rd2 <= 0.95f) {
							numCoins_2 = 1000;
						} else if (rd2 <= 0.99f) {
							numCoins_2 = 1500;
						} else {
							numCoins_2 = 2000;
						}
						GlobalData.AwardCoins (numCoins_2);
						labelCoinsType.text = LocaleManager.getLiteral ("bag_of_coins");
						labelCoinsType.alpha = 1;
						labelNumCoinsReward.text = "+" + LocaleManager.formatNumber (numCoins_2);
						labelNumCoinsReward.alpha = 1;

						mobileIntegration.trackEvent ("Surprise Balls", "Recibir Coins", "SurpriseBall-" + numCoins_2 + "-Bag-Coins", numCoins_2);
						mobileIntegration.trackEvent ("Coins Recibidas", "Surprise Ball", "Recibir-SurpriseBall-" + numCoins_2 + "-Bag-Coins", numCoins_2);
                        break;
					case PRIZE.CUP:
						int numCups;
						// One cup at 75%, two at 20%, three at 5%.
						float rd3 = Random.Range (0f, 1f);
						if (rd3 <= 0.75f) {
							numCups = 1;
						} else if (rd3 <= 0.95f) {
							numCups = 2;
						} else {
							numCups = 3;
						}
						TweenScale.Begin (spriteCup.gameObject, .3f, Vector3.one);
						TweenAlpha.Begin (spriteCup.gameObject, .2f, 1);
						GlobalData.AwardCups (numCups);
						labelNameCup.alpha = 1;

						// The first event's value counts each cup as 400; the second reports the
						// plain count.
						mobileIntegration.trackEvent ("Surprise Balls", "Recibir Trofeos", "SurpriseBall-Trofeo-" + numCups, numCups*400);
						mobileIntegration.trackEvent ("Trofeos Recibidos", "Surprise Ball", "TrofeosRecibidos-SurpriseBall-Trofeo-" + numCups, numCups);
						break;
					case PRIZE.PLUS:
						TweenScale.Begin (spritePlus5.gameObject, .3f, Vector3.one);
						TweenAlpha.Begin (spritePlus5.gameObject, .2f, 1);
						GlobalData.AwardPlus5 (1);
						labelNamePlus5.alpha = 1;
                        // The tracked value is the PLUS5 item cost from ItemCosts, not an amount
                        // awarded.
                        mobileIntegration.trackEvent("Objetos recibidos", "Surprise Ball", "ObjetosRecibidos-SurpriseBall-"+ (isGoldenBallStore ? "Store":"Ingame")+"-5PuntosExtra", ItemCosts.costs[ItemCosts.ITEM.PLUS5]);
						mobileIntegration.trackEvent ("Surprise Balls", "Recibir Objetos", "SurpriseBall-5PuntosExtra", ItemCosts.costs[ItemCosts.ITEM.PLUS5]);
						break;
                    case PRIZE.SHIRT:
                        spriteShirt.SetActive(true);
                                // Shirt count: 1 at 60%, 3 at 30%, 5 at 10%; the events below
                                // report the SHIRT cost times this count, e.g. 3 shirts report
                                // three times the cost.
                                float rd = Random.Range(0f, 1f);
                                int numShirt;
                                if (rd <=0.6f)
                                {
                                    numShirt = 1;
                                }
                                else if (rd <= 0.9f)
                                {
                                    numShirt = 3;
                                }
                                else
                                {
                                    numShirt = 5;
                                }
                                GlobalData.AwardShirt(numShirt);
                                labelNumShirtsReward.text = "+" + numShirt.ToString();
                                labelNumShirtsReward.alpha = 1;
                        mobileIntegration.trackEvent("Objetos recibidos", "Surprise Ball", "ObjetosRecibidos-SurpriseBall-" + (isGoldenBallStore ? "Store" : "Ingame") + "-EnergyDrink-"+ numShirt, ItemCosts.costs[ItemCosts.ITEM.SHIRT] * numShirt);
						mobileIntegration.trackEvent ("Surprise Balls", "Recibir Objetos", "SurpriseBall-EnergyDrink-"+ numShirt, ItemCosts.costs [ItemCosts.ITEM.SHIRT] * numShirt);
                        break;
					case PRIZE.SHOOT:
						TweenScale.Begin (spriteShoot.gameObject, .3f, Vector3.one);
						TweenAlpha.Begin (spriteShoot.gameObject, .2f, 1);
						GlobalData.AwardInitialShoot (1);
						labelNameShot.alpha = 1;
                        mobileIntegration.trackEvent("Objetos recibidos", "Surprise Ball", "ObjetosRecibidos-SurpriseBall-"+ (isGoldenBallStore ? "Store":"Ingame")+"-SuperBolaVoladora", ItemCosts.costs[ItemCosts.ITEM.HEADSTART]);
						mobileIntegration.trackEvent ("Surprise Balls", "Recibir Objetos", "SurpriseBall-SuperBolaVoladora", ItemCosts.costs [ItemCosts.ITEM.HEADSTART]);
						break;
					}

					// Refreshed after the award so the coin and cup labels show the new totals.
					UpdateCupAndCoins ();
					labelText.text = LocaleManager.getLiteral ("click_to_continue");

                    // Cleared so a later opening is tracked as Ingame unless the flag is set
                    // again.
                    isGoldenBallStore = false;
				} else {
					// tornem al reset
					if( GlobalData.goldenBalls > 0 )
						Reset ();
					else{
						// With no golden balls left, the state is saved, and both pantallaActual
						// and the UI state switch to HOME.
						Keys.SaveCloudState();
						// tornem al main menú i activem el splash screen
						GlobalData.pantallaActual = UI.STATE.HOME;
						GlobalData.ui.SetState (UI.STATE.HOME,0,0, 0);
					}
				}
			}
		}
	}

	// Funció que retorna el premi que li ha tocat al jugador
	PRIZE GetPrize()
	{
		// Cumulative bands: CUP 5%, SHOOT 10%, PLUS 10%, COINS_BAG 30%, COINS_HANDFUL 26.25%; the
		// last 18.75% is SHIRT while GlobalData.nSamarretes is below 15.
		float roll = Random.Range (0f, 1f);

		if (roll <= 0.05f)
			return PRIZE.CUP;
		else if (roll <= 0.15f)
			return PRIZE.SHOOT;
		else if (roll <= 0.25f)
			return PRIZE.PLUS;
		else if (roll <= 0.55)
			return PRIZE.COINS_BAG;
		else if (roll <= 0.8125f)
			return PRIZE.COINS_HANDFUL;
        else if (GlobalData.nSamarretes < 15)
            return PRIZE.SHIRT;
        else
        {
            // At 15 or more shirts the whole roll is redone by recursion, which spreads the shirt
            // share over the other prizes in proportion, e.g. CUP becomes 0.05/0.8125, about 6.2%.
            Debug.Log("Trying to give poti but user has already too many");
            return GetPrize();
        }
	}

	// Funció que obri la finestra de probabilitats
	public void ButtonMysteryProbabilitesClicked()
	{
		// Update checks this flag, so taps are ignored until ButtonPrizesPopClose clears it.
		spritePopup.enabled = true;
        // Saves the shirt's active state before hiding it, so ButtonPrizesPopClose can restore it.
        wasShirtOpen = spriteShirt.activeSelf;
        spriteShirt.SetActive(false);
		NGUITools.SetActiveChildren (spritePopup.gameObject, true);	
	}

	// Funció que tanca la finestra de probabilitats
	public void ButtonPrizesPopClose()
	{
		spritePopup.enabled = false;
        // Reactivates the shirt only if it was active when the popup opened.
        spriteShirt.SetActive(wasShirtOpen);
        NGUITools.SetActiveChildren (spritePopup.gameObject, false);
	}

	// Funció que actualitza el panel de les monedes i trofeus quan es té el panel obert
	void UpdateCupAndCoins()
	{
		// Reads the totals directly from GlobalData, so the labels show whatever the awards have
		// already added.
		labelCoins.text = LocaleManager.formatNumber (GlobalData.totalCoins);
		labelCups.text = LocaleManager.formatNumber (GlobalData.totalCups);
	}
}
