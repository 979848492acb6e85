/*
 * Runs the store panel, which has three tabs: a coins list, a real-money and cups list, and a "me"
 * view that hides both lists. The selected tab is shown by disabling its own button and enabling
 * the other two. Reset rebuilds the panel each time it is shown: it refreshes the counters,
 * refills the active items, sets up the upgrade tutorial, re-chains the badges' top anchors, and
 * consumes the static RealAccess and meAccess flags to pick a starting tab. ButtonBuyClicked sorts
 * each purchase by its item string and ITEM value, and when a coin purchase fails it switches to
 * the real tab. Prices refill through an event subscription that lasts only while the panel is
 * enabled.
 */
using UnityEngine;

public class UIStoreController : UIPanelGeneric
{
	public UISprite itemFacebookConnect;
	public UILabel labelCupsReal;
	public UIConfirmationCoinsPurchase confirmCoinsPurchase;

	/// <summary>
	/// When set before Reset runs, these flags make Reset open the real tab or the me tab instead
	/// of the default coins tab. Reset clears the flag it uses, and meAccess wins when both are
	/// set.
	/// </summary>
	public static bool RealAccess = false;
	public static bool meAccess = false;


	public UILabel labelCoins;
	public UILabel labelCups;
	public UISprite spriteHeaderCoin;
	public UISprite spriteHeaderCup;
	public UISprite spriteVideoReward;
	public UILabel labelKeys;
	public UISprite headerBG;

	public UI globalUI;

	public UIScrollView scrollViewCoins;
	public UIScrollView scrollViewReal;
	public UIMeController me;
	public UIStoreItem[] items;
	public UISprite[] expands;
	public UIButton meButton;
	public UIButton coinsButton;
	public UIButton realButton;

	public UITutorialStoreUpgrade tutorialUpgrade;

	public UILabel labelBundle;
	public UISprite spritePastillaFBConnect;
	public UISprite spritePAstillaInvite;
	public UILabel labelCupsTitle;

	public UIButton mission1But;
	public UIButton mission2But;
	public UIButton mission3But;
	public UILabel labelDoubleDTimer;

	/// <summary>
	/// Zero means the cups label's base width has not been captured yet; getBackFromStore fills it
	/// in on its first call.
	/// </summary>
	private int labelCupsWidth = 0;

	/// <summary>
	/// The += here pairs with the -= in OnDisable, so a hidden panel gets no price updates and
	/// enabling it again does not add a second handler.
	/// </summary>
	void OnEnable()
	{
		InAppsRunner.eventPricesShoulUpdate += UpdatePrices;
	}

	void OnDisable()
	{
		InAppsRunner.eventPricesShoulUpdate -= UpdatePrices;
	}

	void UpdatePrices()
	{
		// Unlike the refill loops in Reset and ButtonBuyClicked, this loop also skips null
		// entries.
		for(int i=0;i<items.Length;i++)
		{
			if(items[i] == null || !items[i].gameObject.activeSelf)
				continue;
			
			items[i].Fill();
		}
	}
	
	/// <summary>
	/// Public entry point that only forwards to getBackFromStore, which formats both totals and
	/// re-anchors the header.
	/// </summary>
	public void UpdateCoinsCupsLabels()
	{
		getBackFromStore();
	}
	
	void getBackFromStore()
	{
		labelCoins.text = LocaleManager.formatNumber(GlobalData.totalCoins);
		labelCups.text = LocaleManager.formatNumber(GlobalData.totalCups);
		labelCups.UpdateAnchors();
		labelCoins.UpdateAnchors();
		spriteHeaderCoin.UpdateAnchors();
		spriteHeaderCup.UpdateAnchors();
		spriteHeaderCup.UpdateAnchors();
		headerBG.UpdateAnchors();
		// The cups label gets twice its first width after the anchors update, giving room for wider
		// numbers; its first width is kept so later calls do not double it again.
		if(labelCupsWidth == 0)
			labelCupsWidth = labelCups.width;
		labelCups.width = labelCupsWidth * 2;
	}
	
	/// <summary>
	/// Always starts on the coins tab, with coinsButton disabled to mark it as selected. The static
	/// flags further down can move it to another tab.
	/// </summary>
	public override void Reset()
	{
		UpdateCoinsCupsLabels();
		confirmCoinsPurchase.gameObject.SetActive(false);
		scrollViewCoins.gameObject.SetActive(true);

		meButton.isEnabled = true;
		coinsButton.isEnabled = false;
		realButton.isEnabled = true;
		
		for(int i =0; i < items.Length; i ++)
		{		
			if(!items[i].gameObject.activeSelf)
				continue;

			items[i].Fill();
		}
		
		if(scrollViewCoins.gameObject.activeSelf)
		{
			scrollViewCoins.ResetPosition();
		}
		if(scrollViewReal.gameObject.activeSelf)
		{
			scrollViewReal.ResetPosition();
		}
		
		// An aspect ratio of 200 is the collapsed state. ExpandGBButtonclicked treats anything
		// above 100 as collapsed, so every description starts closed.
		for(int i=0; i < expands.Length; i ++)
		{
			expands[i].aspectRatio = 200;
			
			expands[i].UpdateAnchors();
		}
		
		// The real list was reset above only if it was active at that point. It is hidden
		// afterwards regardless of that.
		scrollViewReal.gameObject.SetActive(false);


		// Tutorial state 2 moves to 3 here. State 3 is what makes ButtonBuyClicked grant the jump
		// upgrade for free. In both branches the tutorial object is activated, and only Enable or
		// Disable differs.
		if(GlobalData.DidTutorialUpgrade() == false && GlobalData.tutorialUpgradeState == 2)
		{
			GlobalData.tutorialUpgradeState = 3;
			tutorialUpgrade.gameObject.SetActive(true);
			tutorialUpgrade.Enable();
		}
		else
		{
			tutorialUpgrade.gameObject.SetActive(true);
			tutorialUpgrade.Disable();
		}


		// This key becomes 1 after the one-time cups award for a Facebook login in
		// ButtonBuyClicked.
		bool previousCupsLogin = (Keys.GetInt("GIVEN_CUPS_FOR_LOGIN_FB",0) == 1);
		
		// When shown, the Facebook badge sits under the invite badge and the bundle label hangs
		// from it. Otherwise the bundle label anchors directly to the invite badge. The else-if
		// condition is the exact negation, so exactly one branch runs.
		if(!previousCupsLogin && !FacebookCore.instance.isLoggedIn())
		{
			spritePastillaFBConnect.gameObject.SetActive(true);
			spritePastillaFBConnect.topAnchor.target = spritePAstillaInvite.transform;
			spritePastillaFBConnect.topAnchor.absolute = 0;
			
			labelBundle.topAnchor.target = spritePastillaFBConnect.transform;
			labelBundle.topAnchor.absolute = -20;
		}
		else
		if(previousCupsLogin || FacebookCore.instance.isLoggedIn())
		{
			spritePastillaFBConnect.gameObject.SetActive(false);
			
			labelBundle.topAnchor.target = spritePAstillaInvite.transform;
			labelBundle.topAnchor.absolute = -20;
		}
		
		// Each flag is cleared before its tab handler runs, so it acts only once per request.
		if(meAccess)
		{
			meAccess = false;
			ButtonMeClicked();
		}
		else
		if(RealAccess)
		{
			RealAccess = false;
			ButtonRealClicked();
		}


		// Only a negative value hides the timer here. A value of exactly 0 is shown, but Update
		// hides it when its frame-rate check passes.
		if(GlobalData.secondsLeftDoubleCoins < 0)
		{
			labelDoubleDTimer.transform.parent.gameObject.SetActive(false);
			labelDoubleDTimer.text = string.Empty;
		}
		else
		{
			labelDoubleDTimer.transform.parent.gameObject.SetActive(true);
		}

		// Builds the anchor chain labelKeys, then video badge, then invite badge. When no awarded
		// video is ready, or 120 has not passed since the last view, the video badge is hidden and
		// the invite badge attaches straight to labelKeys.
		if(AdVideoManager.isAwardedVideoAvailable() && AdsManager.HasPassedMoreSinceLastVideoViewed(120))
		{
			spriteVideoReward.gameObject.SetActive(true);
			spriteVideoReward.topAnchor.target = labelKeys.transform;
			spriteVideoReward.topAnchor.absolute = 0;
			
			spritePAstillaInvite.topAnchor.target = spriteVideoReward.transform;
			spritePAstillaInvite.topAnchor.absolute = 0;
		}
		else
		{
			spriteVideoReward.gameObject.SetActive(false);
			spritePAstillaInvite.topAnchor.target = labelKeys.transform;
			spritePAstillaInvite.topAnchor.absolute = 0;
			
		}


		ResetMissionButtons();


	}

	/// <summary>
	/// Reads activeMissions[0] to [2], so it needs at least three active missions. A completed
	/// mission's skip button is disabled and an open one is enabled.
	/// </summary>
	void ResetMissionButtons()
	{
		if(MissionControl.activeMissions[0].completed)
		{
			mission1But.isEnabled = false;
		}
		else
		{
			mission1But.isEnabled = true;
		}

		if(MissionControl.activeMissions[1].completed)
		{
			mission2But.isEnabled = false;
		}
		else
		{
			mission2But.isEnabled = true;
		}
		
		if(MissionControl.activeMissions[2].completed)
		{
			mission3But.isEnabled = false;
		}
		else
		{
			mission3But.isEnabled = true;
		}
	}
	
	void Update()
	{
		
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
		{
			if(visible)
				ButtonClose();
		}
			
		// The countdown runs only while Application.targetFrameRate is above 1. For example,
		// 3725.9 seconds floors to 3725: hours 3725/3600 = 1, minutes (3725 % 3600) / 60 = 2,
		// seconds 125 % 60 = 5, giving "01:02:05".
		if(Application.targetFrameRate > 1)
		{
			if(GlobalData.secondsLeftDoubleCoins <= 0)
			{
				labelDoubleDTimer.text = string.Empty;
				labelDoubleDTimer.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				labelDoubleDTimer.transform.parent.gameObject.SetActive(true);
				int hours = Mathf.FloorToInt(GlobalData.secondsLeftDoubleCoins)/3600;
				int minutes =  (Mathf.FloorToInt(GlobalData.secondsLeftDoubleCoins)%3600)/60;
				int seconds = Mathf.FloorToInt(GlobalData.secondsLeftDoubleCoins) %  3600 %60;
				labelDoubleDTimer.text = string.Format ("{0:00}:{1:00}:{2:00}",hours, minutes, seconds);
			}
		}
	}
	
	public void ButtonClose()
	{
		globalUI.SetState(UI.STATE.HOME);
	}

	/// <summary>
	/// Dispatches on the item string first and the ITEM value second, and branches are tested in
	/// order. The tutorial jump upgrade comes first and calls no GlobalData.Buy, so it costs
	/// nothing. Every path ends by refreshing the counters and refilling the items.
	/// </summary>
	public void ButtonBuyClicked(string item, ItemCosts.ITEM t)
	{
	
		if(GlobalData.DidTutorialUpgrade() == false && GlobalData.tutorialUpgradeState == 3 &&
		   item.Contains("coins_upgrade")  && item.Contains("jump"))
		{
			GlobalData.levelJump ++;
			GlobalData.levelJump = Mathf.Clamp(GlobalData.levelJump, 1, 5);
			GlobalData.SavePowers();
			GlobalData.DoneTutorialUpgrade();
			
			
			for(int i =0; i < items.Length; i ++)
			{		
				if(!items[i].gameObject.activeSelf)
					continue;

				items[i].Fill();
			}
			
			tutorialUpgrade.Disable();
		}
		else
		if(item == "real_keys")
		{

			
			if(t == ItemCosts.ITEM.MODEL_ALL)
			{
				Debug.Log("Buying All Characters");
				// The all-characters purchase uses the product with ID 14, while the cup tiers
				// below use positions in the product list.
				InAppCore.RequestPurchase(InAppCore.getProductByID(14).name_id);
			}
			else
			if(t == ItemCosts.ITEM.CONNECT_FACEBOOK)
			{
				mobileIntegration.trackEvent("Social", "Conectar", "Social-Conectar-Shop", 6000);
				// The callback does nothing on a failed login. On success, the key guards the
				// 10-cup award so it is given once. Setting RealAccess and calling Reset rebuilds
				// the panel on the real tab with the Facebook badge hidden.
				FacebookCore.instance.Login("user_friends" , delegate(bool result) {
					
					if(result)
					{
						CloudScore.GetInstance().SendScore(GlobalData.highScore);
						
						if(Keys.GetInt("GIVEN_CUPS_FOR_LOGIN_FB",0) == 0)
						{
							GlobalData.AwardCups(10);
							globalUI.uiComon.ShowCupsAward(10);
							Keys.SetInt("GIVEN_CUPS_FOR_LOGIN_FB",1);
							mobileIntegration.trackEvent("Trofeos Recibidos", "Social Conectar", "TrofeosRecibidos-Social-Shop-Conectar-Facebook", 15);
						}


						RealAccess = true;
						meAccess = false;
						Reset();


						Keys.SaveCloudState();
						
					}
					
				});
			}
			else
			if(t == ItemCosts.ITEM.INVITE_FRIEND)
			{
				mobileIntegration.trackEvent("Social", "Invitar", "Social-Invitar-Shop", 400);
				(FacebookCore.GetInstance() as FacebookRunner).Invite();
			}
			else
			if(t == ItemCosts.ITEM.WATCH_VIDEO)
			{
				if(AdVideoManager.isAwardedVideoAvailable())
				{				


					// The view time is stored before the video plays, not in the reward callback.
					// The callback awards one cup and then calls ButtonRealClicked, because Reset
					// alone would return to the coins tab.
					AdsManager.dateViewVideoForCup = System.DateTime.Now;
					AdsManager.SaveDateVideoCup();
					AdVideoManager.ShowAwardedVideo(delegate(string name, int awardCups) {
						
						Debug.Log("Award cup for viewing video");
						mobileIntegration.trackEvent("Trofeos Recibidos", "Ver Video", "TrofeosRecibidos-Shop-Video", 1);
						GlobalData.AwardCups(1);
						globalUI.uiComon.ShowCupsAward(1);
						Reset();
						ButtonRealClicked();
						
					});
				}
				
			}
			else
			if(t == ItemCosts.ITEM.TIER1_CUPS)
			{
				// TIER1 to TIER6 map to product list indices 0 to 5.
				InAppCore.RequestPurchase(InAppCore.getProductList()[0].name_id);
			}
			else
			if(t == ItemCosts.ITEM.TIER2_CUPS)
			{
				InAppCore.RequestPurchase(InAppCore.getProductList()[1].name_id);
			}
			else
			if(t == ItemCosts.ITEM.TIER3_CUPS)
			{
				InAppCore.RequestPurchase(InAppCore.getProductList()[2].name_id);
			}
			else
			if(t == ItemCosts.ITEM.TIER4_CUPS)
			{
				InAppCore.RequestPurchase(InAppCore.getProductList()[3].name_id);
			}
			else
			if(t == ItemCosts.ITEM.TIER5_CUPS)
			{
				InAppCore.RequestPurchase(InAppCore.getProductList()[4].name_id);
			}
			else
			if(t == ItemCosts.ITEM.TIER6_CUPS)
			{
				InAppCore.RequestPurchase(InAppCore.getProductList()[5].name_id);
			}

			//buy coins with cups
			else
			if(t == ItemCosts.ITEM.COINS1)
			{
				// Nothing is spent here: with enough cups, the confirmation panel is opened with
				// the coin amount and the item. With too few cups the click does nothing. The
				// double-coins items below pass an amount of 0.
				if(GlobalData.totalCups >= ItemCosts.costs[t])
				{
					confirmCoinsPurchase.gameObject.SetActive(true);
					confirmCoinsPurchase.Fill(2500,t);
				}
			}
			else
			if(t == ItemCosts.ITEM.COINS2)
			{
				if(GlobalData.totalCups >= ItemCosts.costs[t])
				{
					confirmCoinsPurchase.gameObject.SetActive(true);
					confirmCoinsPurchase.Fill(15000,t);
				}

			}
			else
			if(t == ItemCosts.ITEM.COINS3)
			{
				if(GlobalData.totalCups>= ItemCosts.costs[t])
				{
					confirmCoinsPurchase.gameObject.SetActive(true);
					confirmCoinsPurchase.Fill(50000,t);
				}
			}
			else
			if(t == ItemCosts.ITEM.COINS4)
			{
				if(GlobalData.totalCups>= ItemCosts.costs[t])
				{
					confirmCoinsPurchase.gameObject.SetActive(true);
					confirmCoinsPurchase.Fill(150000,t);
				}
			}
			else
			if(t == ItemCosts.ITEM.COINS5)
			{
				if(GlobalData.totalCups>= ItemCosts.costs[t])
				{
					confirmCoinsPurchase.gameObject.SetActive(true);
					confirmCoinsPurchase.Fill(500000,t);
				}
			}
			else
			if(t == ItemCosts.ITEM.DOUBLE_COINS_1
			   ||t == ItemCosts.ITEM.DOUBLE_COINS_2
			   ||t == ItemCosts.ITEM.DOUBLE_COINS_3
			   ||t == ItemCosts.ITEM.DOUBLE_COINS_4)
			{
				if(GlobalData.totalCups>= ItemCosts.costs[t])
				{
					confirmCoinsPurchase.gameObject.SetActive(true);
					confirmCoinsPurchase.Fill(0, t);
				}
			}
		}
		else
		if(item.Contains("coins_item"))
		{
			// The drink flag is set before Buy is called, so it stays true even when the purchase
			// fails.
			if(t == ItemCosts.ITEM.SHIRT)
				GlobalData.buyDrinkFromStore = true;
			
			// A false result from Buy sends the player to the real tab instead of granting the
			// item.
			if(GlobalData.Buy(t))
			{
				if(t == ItemCosts.ITEM.GOLDEN_BALL)
				{
					UIMysteryController.isGoldenBallStore = true;
					mobileIntegration.trackEvent("Objetos recibidos", "Store", "ObjetosRecibidos-Store-Objeto-SurpriseBall", ItemCosts.costs[ItemCosts.ITEM.GOLDEN_BALL]);
					globalUI.SetState(UI.STATE.MYSTERY);

				}
				else
				if(t == ItemCosts.ITEM.HEADSTART)
				{
					GlobalData.AwardInitialShoot(1);
					mobileIntegration.trackEvent("Objetos recibidos", "Store", "ObjetosRecibidos-Store-Objeto-SuperBolaVoladora", ItemCosts.costs[ItemCosts.ITEM.HEADSTART]);
					Keys.SaveCloudState();
				}
				else
				if(t == ItemCosts.ITEM.PLUS5)
				{
					GlobalData.AwardPlus5(1);
					mobileIntegration.trackEvent("Objetos recibidos", "Store", "ObjetosRecibidos-Store-Objeto-5PuntosExtra", ItemCosts.costs[ItemCosts.ITEM.PLUS5]);
					Keys.SaveCloudState();
				}
				else
				if(t == ItemCosts.ITEM.SHIRT)
				{
					GlobalData.AwardShirt(1);
					mobileIntegration.trackEvent("Objetos recibidos", "Store", "ObjetosRecibidos-Store-Objeto-EnergyDrink", ItemCosts.costs[ItemCosts.ITEM.SHIRT]);
					Keys.SaveCloudState();
				}
			}
			else
			{
				ButtonRealClicked();
			}

		}
		else
		if(item.Contains("coins_upgrade"))
		{
			// The upgrade is matched by substring in the order shot, jump, magnet, x2score,
			// x2coin, and the first match wins. Each level is clamped to 1..5, so a purchase at
			// level 5 still goes through Buy but leaves the level at 5.
			if(GlobalData.Buy(t))
			{
				if(item.Contains("shot"))
				{
					GlobalData.levelPowerShot ++;
					GlobalData.levelPowerShot = Mathf.Clamp(GlobalData.levelPowerShot, 1, 5);
					Keys.SaveCloudState();
				}
				else
				if(item.Contains("jump"))
				{
					GlobalData.levelJump ++;
					GlobalData.levelJump = Mathf.Clamp(GlobalData.levelJump, 1, 5);
					Keys.SaveCloudState();
				}
				else
				if(item.Contains("magnet"))
				{
					GlobalData.levelMagnet ++;
					GlobalData.levelMagnet = Mathf.Clamp(GlobalData.levelMagnet, 1, 5);
					Keys.SaveCloudState();
				}
				else
				if(item.Contains("x2score"))
				{
					GlobalData.levelX2Score ++;
					GlobalData.levelX2Score = Mathf.Clamp(GlobalData.levelX2Score, 1, 5);
					Keys.SaveCloudState();
				}
				else
				if(item.Contains("x2coin"))
				{
					GlobalData.levelX2Coins ++;
					GlobalData.levelX2Coins = Mathf.Clamp(GlobalData.levelX2Coins, 1, 5);
					Keys.SaveCloudState();
				}

				
				GlobalData.SavePowers();
			}
			else
			{
				ButtonRealClicked();
			}
		}else if(item.Contains("item_skip"))
		{
			bool skipSuccesfull=false;

			skipSuccesfull = GlobalData.Buy(ItemCosts.ITEM.SKIP);

			if(skipSuccesfull)
			{
        
				// Reads the single character after the prefix, so "item_skip2" gives 2 and
				// completes mission index 1. A non-digit there throws. The button refresh is
				// delayed 0.1 seconds through Invoke.
				int buttonNumber=int.Parse(item.Substring("item_skip".Length,1));
				mobileIntegration.trackEvent("Coins Gastadas", "Completar Mision", "CoinsGastadas-Store-Mision-nivel-"+MissionControl.missionLevel+"-"+buttonNumber, GlobalData.GetSkipCost(MissionControl.missionLevel));
				MissionControl.SetCompleted(buttonNumber-1);
				MissionControl.CheckLevelUp();
				Keys.SaveCloudState();
				Invoke("ResetMissionButtons", 0.1f);
			}
			else
			{
				ButtonRealClicked();
			}
		}

		
		
		// This only resets the label text, without the anchor and width updates that
		// getBackFromStore performs.
		labelCoins.text = LocaleManager.formatNumber(GlobalData.totalCoins);
		labelCups.text = LocaleManager.formatNumber(GlobalData.totalCups);

		for(int i =0; i < items.Length; i ++)
		{		
			if(!items[i].gameObject.activeSelf)
				continue;

			items[i].Fill();
		}	
	}
		
	public void ButtonCoinsClicked()
	{
		scrollViewReal.gameObject.SetActive(false);
		scrollViewCoins.gameObject.SetActive(true);
		scrollViewCoins.ResetPosition();
		confirmCoinsPurchase.gameObject.SetActive(false);

		meButton.isEnabled = true;
		coinsButton.isEnabled = false;
		realButton.isEnabled = true;
	}
	
	public void ButtonRealClicked()
	{

		meButton.isEnabled = true;
		coinsButton.isEnabled = true;
		realButton.isEnabled = false;

		scrollViewCoins.gameObject.SetActive(false);
		scrollViewReal.gameObject.SetActive(true);
		scrollViewReal.ResetPosition();
		confirmCoinsPurchase.gameObject.SetActive(false);

	}
	
	public void ButtonHomeClicked()
	{
		globalUI.SetState(UI.STATE.HOME);
	}
	
		
	public void ExpandGBButtonclicked()
	{	
		// The index is the part after the first underscore of the clicked collider's name, so
		// "expand_3" gives 3. A name without an underscore, or with a non-numeric part, throws.
		int index = int.Parse(UICamera.lastHit.collider.name.Split('_')[1]);
		if(expands[index].aspectRatio > 100)
		{
			ExpandDescription(index);
		}	
		else
		{
			CollapseDescription(index);
		}
	}
	
	/// <summary>
	/// Only hides both lists and marks the me tab as selected. The `me` controller itself is not
	/// touched here.
	/// </summary>
	public void ButtonMeClicked()
	{

		confirmCoinsPurchase.gameObject.SetActive(false);
		scrollViewReal.gameObject.SetActive(false);
		scrollViewCoins.gameObject.SetActive(false);
		meButton.isEnabled = false;
		coinsButton.isEnabled = true;
		realButton.isEnabled = true;
	}

	void ExpandDescription(int index)
	{
		// An aspect ratio of 4.2 is the expanded state, below the threshold of 100 that
		// ExpandGBButtonclicked uses to choose collapse. The panel is refreshed so the new size is
		// laid out.
		expands[index].aspectRatio = 4.2f;
		
		myPanel.Refresh();
	}
	
	void CollapseDescription(int index)
	{
		expands[index].aspectRatio = 200;
		
		myPanel.Refresh();

	}
}
