// The UI of both scenes, built in code as the editor would hold it: the NGUI root "UI", its panels, windows, buttons and labels.
using System.Reflection;
using UnityEngine;

public static class Ui {

	/// <summary>
	/// Builds the "UI" root. Every panel exists in both scenes; the run's HUD panel (uiGame) is
	/// active when inGame (its Update needs Game.Instance).
	/// </summary>
	public static UI Build(bool inGame) {
		UI ui = Make.Obj("UI").AddComponent<UI>();
		Transform t = ui.transform;
		// The UI stands apart from the world (its own camera looks at it): its tap colliders never
		// meet the runner.
		t.position = new Vector3(0, 10000, 0);
		// The loading screen: up while a run loads (Game hides it), down in the menu.
		ui.txSplash = Make.Child<UIPanel>(t, "Splash");
		ui.txSplash.gameObject.SetActive(inGame);
		ui.uiComon = Comon(t);
		ui.uiHome = Home(t);
		ui.uiGame = Hud(t);
		ui.uiGame.gameObject.SetActive(inGame);
		ui.uiMission = Panel<UIMissionController>(t, "Missions");
		ui.uiAch = Panel<UIAchievementsController>(t, "Achievements");
		ui.uiMystery = Mystery(t);
		ui.uiHigh = High(t);
		ui.uiStore = Store(t, ui);
		ui.uiStats = Stats(t, ui);
		return ui;
	}

	// ---- helpers ----

	/// <summary>A panel script on an object carrying its own UIPanel (the one it fades).</summary>
	static T Panel<T>(Transform parent, string name) where T : UIPanelGeneric {
		T p = Make.Child<T>(parent, name);
		p.myPanel = p.gameObject.AddComponent<UIPanel>();
		return p;
	}

	static GameObject Go(Transform parent, string name, bool active = true) {
		GameObject g = Make.Obj(name, parent);
		g.SetActive(active);
		return g;
	}

	static UISprite Sprite(Transform parent, string name) {
		return Make.Child<UISprite>(parent, name);
	}

	/// <summary>A tween as the editor leaves it on a widget: present but idle until a script plays it.</summary>
	static T Tween<T>(Component c) where T : UITweener {
		T w = c.gameObject.AddComponent<T>();
		w.enabled = false;
		return w;
	}

	/// <summary>A button running target.method, captioned with a static locale key (a label named as the button).</summary>
	static UIButton Btn(Transform parent, string name, MonoBehaviour target, string method, string key = null) {
		UIButton b = Make.Button(parent, name, target, method);
		if (key != null)
			Make.Label(b.transform, name, key).gameObject.AddComponent<LabelLocalization>();
		return b;
	}

	/// <summary>A button whose caption a script writes: the label (named as the button).</summary>
	static UILabel BtnLabel(Transform parent, string name, MonoBehaviour target, string method) {
		return Make.Label(Make.Button(parent, name, target, method).transform, name);
	}

	/// <summary>
	/// A holder for windows the panel does not open itself: showing a panel activates its direct
	/// children, the windows inside stay as they are.
	/// </summary>
	static Transform Windows(Transform panel) {
		return Make.Obj("Windows", panel).transform;
	}

	/// <summary>Gives each still empty UILabel field of the script a label named prefix + field (less "label").</summary>
	static void Labels(MonoBehaviour mb, string prefix) {
		foreach (FieldInfo f in mb.GetType().GetFields())
			if (f.FieldType == typeof(UILabel) && f.GetValue(mb) == null)
				f.SetValue(mb, Make.Label(mb.transform, prefix + f.Name.Replace("label", "")));
	}

	// ---- panels ----

	static UIComonController Comon(Transform t) {
		UIComonController c = Make.Child<UIComonController>(t, "Comon");
		c.popUp = Make.Child<UIPopUpController>(c.transform, "PopUp");
		c.popUp.labelCupAwarded = Make.Label(c.popUp.transform, "PopUp.Award", "REWARD");
		c.popUp.labelCupAwarded.gameObject.AddComponent<LabelLocalization>();
		Labels(c.popUp, "PopUp.");
		c.popUp.gameObject.SetActive(false);
		UIGenericPopUpConfirm q = Make.Child<UIGenericPopUpConfirm>(c.transform, "Confirm");
		q.labelOk = BtnLabel(q.transform, "PopUpOk", q, "ButtonOkClicked");
		q.labelYes = BtnLabel(q.transform, "PopUpYes", q, "ButtonYesClicked");
		q.labelNo = BtnLabel(q.transform, "PopUpNo", q, "ButtonNoClicked");
		Labels(q, "Confirm.");
		q.gameObject.SetActive(false);
		return c;
	}

	static UIHomeController Home(Transform t) {
		UIHomeController h = Panel<UIHomeController>(t, "Home");
		Transform p = h.transform;
		Btn(p, "ButtonPlay", h, "ButtonPlayClicked", "PLAY");
		Btn(p, "ButtonStore", h, "ButtonStoreClicked", "STORE");
		Btn(p, "ButtonStats", h, "ButtonStatsClicked", "STATS");
		// The rate window: three steps; nothing in the scripts opens it.
		UIRateWindow r = Make.Child<UIRateWindow>(Windows(p), "RateWindow");
		r.step1 = Go(r.transform, "Step1");
		Btn(r.step1.transform, "RateLike", r, "OnButtonRateLike", "YES");
		Btn(r.step1.transform, "RateDontLike", r, "OnButtonRateDontLike", "NO");
		r.step2 = Go(r.transform, "Step2");
		r.inputField = Make.Label(r.step2.transform, "RateMessage");
		Btn(r.step2.transform, "RateSend", r, "OnSubmintReason", "OK");
		r.step3 = Go(r.transform, "Step3");
		Btn(r.step3.transform, "RateClose", r, "OnButtonRateClose", "CLOSE");
		r.gameObject.SetActive(false);
		Labels(h, "Home.");
		return h;
	}

	/// <summary>The run's HUD with the power slots, swipe prompts, pause, save-me and final score windows.</summary>
	static UIGameController Hud(Transform t) {
		UIGameController g = Panel<UIGameController>(t, "Game");
		Transform p = g.transform;
		g.pauseButGO = Btn(p, "ButtonPause", g, "ButtonPause", "PAUSE").gameObject;
		g.labelMult = Make.Label(p, "Game.Mult");
		Tween<TweenAlpha>(g.labelMult);
		Tween<TweenScale>(g.labelMult);
		g.spriteBitxos = Sprite(p, "spriteBitxos");
		Tween<TweenColor>(g.spriteBitxos);
		Tween<TweenScale>(g.spriteBitxos);
		g.tablepower = Make.Child<UITable>(p, "PowerTable");
		for (int i = 1; i <= 4; i++) {
			UIPower w = Make.Child<UIPower>(g.tablepower.transform, "Power" + i);
			// PowerButtonClicked reads the tapped collider's parent: the button is a direct child.
			w.button = Make.Button(w.transform, "PowerSlot" + i, g, "PowerButtonClicked");
			w.tweenBlink = Tween<TweenAlpha>(Sprite(w.transform, "tweenBlink"));
			w.goRebg = Sprite(w.transform, "goRebg").gameObject;
			w.labelDrinkNum = Make.Label(w.goRebg.transform, "PowerSlot" + i + ".Drinks");
		}
		UISwipeController s = g.uiSwipe = Panel<UISwipeController>(p, "Swipe");
		s.spriteLeft = Sprite(s.transform, "SwipeLeft");
		s.spriteRight = Sprite(s.transform, "SwipeRight");
		s.spriteUp = Sprite(s.transform, "SwipeUp");
		s.spriteDown = Sprite(s.transform, "SwipeDown");
		s.leftTween = Tween<TweenPosition>(s.spriteLeft);
		s.rightTween = Tween<TweenPosition>(s.spriteRight);
		s.upTween = Tween<TweenPosition>(s.spriteUp);
		s.downTween = Tween<TweenPosition>(s.spriteDown);
		s.leftTween.to = Vector3.left * 100;
		s.rightTween.to = Vector3.right * 100;
		s.upTween.to = Vector3.up * 100;
		s.downTween.to = Vector3.down * 100;
		s.labelTap = Make.Label(s.transform, "Swipe.Tap");
		// The arrows are sprites; a caption on each tells the console which one shows.
		Make.Label(s.spriteLeft.transform, "Swipe.Left", "<");
		Make.Label(s.spriteRight.transform, "Swipe.Right", ">");
		Make.Label(s.spriteUp.transform, "Swipe.Up", "^");
		Make.Label(s.spriteDown.transform, "Swipe.Down", "v");
		g.friendSuperation = Make.Child<UIFriendSuperation>(p, "FriendCard");
		g.friendSuperation.gameObject.AddComponent<UISprite>().width = 200;
		g.friendSuperation.m_lScore = Make.Label(g.friendSuperation.transform, "FriendCard.Score");
		g.infoTutorial = Make.Child<UIInfoTutorial>(p, "InfoTutorial");
		g.infoTutorial.label = Make.Label(g.infoTutorial.transform, "InfoTutorial.Text");
		g.uiPause = Pause(p, g);
		g.uiSaveMe = SaveMe(p);
		g.finalScore = Final(p);
		Labels(g, "Game.");
		return g;
	}

	static UIPause Pause(Transform p, UIGameController g) {
		UIPause u = Make.Child<UIPause>(p, "Pause");
		Transform t = u.transform;
		u.buttonHome = Btn(t, "PauseHome", u, "ButtonHome", "HOME").gameObject;
		UIButton resume = Btn(t, "ButtonResume", g, "ButtonResume", "RESUME");
		resume.onClick.Add(new EventDelegate(u, "ButtonResum"));
		u.buttonPlay = resume.gameObject;
		u.window = Go(t, "PauseWindow");
		Transform w = u.window.transform;
		u.goButtonVideo = Btn(w, "PauseVideo", u, "ButtonVideoForFrink").gameObject;
		Btn(w, "ButtonBuyCupsGK", g, "ButtonBuyCupsGK", "BUY");
		u.tick = new GameObject[3];
		u.labelDes = new UILabel[3];
		for (int i = 0; i < 3; i++) {
			u.labelDes[i] = Make.Label(w, "Mission" + (i + 1));
			u.labelDes[i].gameObject.AddComponent<BoxCollider>();
			u.tick[i] = Sprite(u.labelDes[i].transform, "Done").gameObject;
		}
		u.confirmatiomWindow = Go(t, "PauseConfirm");
		Btn(u.confirmatiomWindow.transform, "PauseExitYes", u, "ButtonExitConfirmationYES", "YES");
		Btn(u.confirmatiomWindow.transform, "PauseExitNo", u, "ButtonExitConfirmationNO", "NO");
		u.gameObject.SetActive(false);
		return u;
	}

	static UISaveMe SaveMe(Transform p) {
		UISaveMe u = Panel<UISaveMe>(p, "SaveMe");
		u.spriteSaveMe = Sprite(u.transform, "SaveMeWindow");
		Transform w = u.spriteSaveMe.transform;
		u.tutorialSave = Go(w, "SaveMeTutorial");
		u.spriteProgress = Sprite(w, "SaveMeTimer");
		u.labelTotalCups = Make.Label(w, "SaveMe.TotalCups");
		u.labelRequiredCups = Make.Label(w, "SaveMe.Cost");
		Btn(w, "ButtonSaveMe", u, "ButtonSaveMeClicked", "SAVE_ME");
		Btn(w, "ButtonSkipWait", u, "ButtonSkipWait", "SKIP");
		u.goOr = Go(w, "goOr");
		u.labelOr = Go(w, "labelOr");
		u.goButtonVideo = Btn(w, "ButtonWatchVideo", u, "ButtonWatchVideo").gameObject;
		u.spriteNotEnough = Sprite(u.transform, "NotEnoughWindow");
		Transform n = u.spriteNotEnough.transform;
		u.labelBuyButton = BtnLabel(n, "ButtonBuyCups", u, "ButtonBuyCupsClicked");
		Btn(n, "SaveMeClose", u, "CloseNotEnoughWindow", "CLOSE");
		u.spriteSaveMe.gameObject.SetActive(false);
		u.spriteNotEnough.gameObject.SetActive(false);
		return u;
	}

	static UIFinalScore Final(Transform p) {
		UIFinalScore f = Make.Child<UIFinalScore>(p, "FinalScore");
		Transform t = f.transform;
		Btn(t, "ButtonContinue", f, "ButtonContinue", "CONTINUE");
		Btn(t, "ButtonExitToMenu", f, "ButtonExitToMenu", "EXIT");
		f.labelButton = BtnLabel(t, "ButtonShare", f, "ButtonShareClicekd");
		f.shareButton = f.labelButton.transform.parent.GetComponent<UIButton>();
		f.bgHighScore = Sprite(t, "NewHighScore").gameObject;
		Make.Label(f.bgHighScore.transform, "FinalScore.NewHighScore", "HIGH_SCORE").gameObject.AddComponent<LabelLocalization>();
		Tween<TweenScale>(f.bgHighScore.transform);
		Tween<TweenAlpha>(f.bgHighScore.transform);
		f.bitxosFinalEffect = Sprite(t, "bitxosFinalEffect");
		Tween<TweenPosition>(f.bitxosFinalEffect);
		Tween<TweenScale>(f.bitxosFinalEffect);
		Tween<TweenAlpha>(f.bitxosFinalEffect);
		Labels(f, "FinalScore.");
		f.gameObject.SetActive(false);
		return f;
	}

	static UIMysteryController Mystery(Transform t) {
		UIMysteryController m = Panel<UIMysteryController>(t, "Mystery");
		Btn(m.transform, "MysteryOdds", m, "ButtonMysteryProbabilitesClicked");
		m.spritePopup = Sprite(m.transform, "MysteryOddsWindow");
		Btn(m.spritePopup.transform, "MysteryOddsClose", m, "ButtonPrizesPopClose", "CLOSE");
		m.labelNameShot = Make.Label(m.transform, "Mystery.Shot", "flying_shot");
		m.labelNameCup = Make.Label(m.transform, "Mystery.Cup", "CUPS");
		m.labelNameShot.gameObject.AddComponent<LabelLocalization>();
		m.labelNameCup.gameObject.AddComponent<LabelLocalization>();
		m.labelNamePlus5 = Make.Label(m.transform, "Mystery.Plus5", "+5");
		m.spriteShirt = Sprite(m.transform, "spriteShirt").gameObject;
		m.labelNumShirtsReward = Make.Label(m.spriteShirt.transform, "Mystery.Drinks");
		Labels(m, "Mystery.");
		return m;
	}

	static UIHighScoreController High(Transform t) {
		UIHighScoreController h = Panel<UIHighScoreController>(t, "HighScore");
		Btn(h.transform, "HighScoreShare", h, "ButtonShareClicked", "SHARE");
		Labels(h, "HighScore.");
		return h;
	}

	// Store rows: the UIStoreItem.name value and the item (upgrade rows turn it into the next level's
	// item); real-money rows ("real_keys"): the item and, where the row does not write its caption,
	// the caption's locale key. Buttons: Buy_<item>, Upgrade_<power>, Skip<n>.
	static readonly string[] coinRows = {
		"coins_item_shirt SHIRT", "coins_item_headstart HEADSTART", "coins_item_plus5 PLUS5", "coins_item_golden_ball GOLDEN_BALL",
		"coins_upgrade_shot POWER_SHOOT_LEVEL2", "coins_upgrade_jump POWER_BOOTS_LEVEL2", "coins_upgrade_magnet POWER_MAGNET_LEVEL2",
		"coins_upgrade_x2score POWER_X2SCORE_LEVEL2", "coins_upgrade_x2coin POWER_X2SCOIN_LEVEL2",
		"item_skip1 SKIP_MISSION", "item_skip2 SKIP_MISSION", "item_skip3 SKIP_MISSION",
	};
	static readonly string[] realRows = {
		"TIER1_CUPS", "TIER2_CUPS", "TIER3_CUPS", "TIER4_CUPS", "TIER5_CUPS", "TIER6_CUPS",
		"COINS1", "COINS2", "COINS3", "COINS4", "COINS5",
		"DOUBLE_COINS_1", "DOUBLE_COINS_2", "DOUBLE_COINS_3", "DOUBLE_COINS_4",
		"MODEL_ALL", "WATCH_VIDEO FREE", "CONNECT_FACEBOOK LOGIN", "INVITE_FRIEND INVITE",
	};

	static UIStoreController Store(Transform t, UI ui) {
		UIStoreController s = Panel<UIStoreController>(t, "Store");
		Transform p = s.transform;
		s.globalUI = ui;
		s.coinsButton = Btn(p, "StoreCoins", s, "ButtonCoinsClicked", "COINS");
		s.realButton = Btn(p, "StoreCups", s, "ButtonRealClicked", "CUPS");
		s.meButton = Btn(p, "StoreMe", s, "ButtonMeClicked", "ME");
		Btn(p, "StoreHome", s, "ButtonHomeClicked", "HOME");
		Btn(p, "StoreClose", s, "ButtonClose", "CLOSE");
		s.me = Make.Child<UIMeController>(p, "StoreProfile");
		// The double-coins timer: the store hides the label's parent when no boost runs.
		s.labelDoubleDTimer = Make.Label(Make.Obj("DoubleCoinsTimer", p).transform, "Store.DoubleCoinsTime");
		s.scrollViewCoins = Make.Child<UIScrollView>(p, "ScrollPanelCoins");
		s.scrollViewReal = Make.Child<UIScrollView>(p, "ScrollPanelMoney");
		Transform coins = Make.Child<UITable>(s.scrollViewCoins.transform, "Grid").transform;
		Transform real = Make.Child<UITable>(s.scrollViewReal.transform, "Grid").transform;
		s.items = new UIStoreItem[coinRows.Length + realRows.Length];
		for (int i = 0; i < s.items.Length; i++) {
			string[] w = (i < coinRows.Length ? coinRows[i] : "real_keys " + realRows[i - coinRows.Length]).Split(' ');
			string b = w[0].StartsWith("coins_upgrade_") ? "Upgrade_" + w[0].Substring(14)
				: w[0].StartsWith("item_skip") ? "Skip" + w[0].Substring(9) : "Buy_" + w[1];
			UIStoreItem it = s.items[i] = Make.Child<UIStoreItem>(i < coinRows.Length ? coins : real, w[0]);
			it.transform.localPosition = new Vector3(0, -100 * (i + 1), 0);
			it.gameObject.AddComponent<UISprite>();
			it.name = w[0];
			it.item = (ItemCosts.ITEM)System.Enum.Parse(typeof(ItemCosts.ITEM), w[1]);
			it.labelButton = BtnLabel(it.transform, b, it, "ButtonBuyClicked");
			it.button = it.labelButton.transform.parent.GetComponent<UIButton>();
			if (w.Length > 2) {
				it.labelButton.text = w[2];
				it.labelButton.gameObject.AddComponent<LabelLocalization>();
			}
			it.labelName = Make.Label(it.transform, b + ".name");
			it.labelCurrent = Make.Label(it.transform, b + ".info");
			if (w[0].StartsWith("coins_upgrade"))
				it.spriteProgress = Sprite(it.transform, b + ".level");
			if (w[1] == "GOLDEN_BALL") {
				s.expands = new[] { Sprite(it.transform, "Description") };
				Make.Button(it.transform, "Expand_0", s, "ExpandGBButtonclicked");
			}
		}
		s.mission1But = s.items[9].button;
		s.mission2But = s.items[10].button;
		s.mission3But = s.items[11].button;
		UITutorialStoreUpgrade u = Make.Child<UITutorialStoreUpgrade>(p, "TutorialUpgrade");
		u.m_TrScroll = s.scrollViewCoins.transform;
		u.m_TrJump = s.items[5].transform;
		u.labelButton = s.items[5].labelButton;
		s.tutorialUpgrade = u;
		UIConfirmationCoinsPurchase c = Make.Child<UIConfirmationCoinsPurchase>(p, "ConfirmCups");
		c.labelCostButton = BtnLabel(c.transform, "ConfirmBuy", c, "ButtonConfirm");
		Btn(c.transform, "ConfirmClose", c, "ButtonClose", "CLOSE");
		c.labelDescription = Make.Label(c.transform, "ConfirmCups.Text");
		s.confirmCoinsPurchase = c;
		// The mission-skip window: nothing in the scripts opens it.
		UISkipMissionWindow k = Make.Child<UISkipMissionWindow>(Windows(p), "SkipWindow");
		Btn(k.transform, "SkipClose", k, "ButtonSkipClose", "CLOSE");
		Labels(k, "SkipWindow.");
		k.gameObject.SetActive(false);
		Labels(s, "Store.");
		return s;
	}

	static UIStatsController Stats(Transform t, UI ui) {
		UIStatsController s = Panel<UIStatsController>(t, "Stats");
		Transform p = s.transform;
		s.globalUI = ui;
		s.table = Make.Child<UITable>(p, "Ranking");
		s.buttonReplay = Btn(p, "StatsPlay", s, "ButtonPlayClicked", "PLAY").gameObject;
		Btn(p, "StatsClose", s, "ButtonCloseClicked", "CLOSE");
		s.buttonInvite = Btn(p, "StatsInvite", s, "ButtonFaceBookInvite", "INVITE").gameObject;
		// The stats Update switches these on every frame: they sit in a holder the panel hides.
		Transform games = Make.Obj("GamesButtons", p).transform;
		s.goButtonPlussign = Btn(games, "StatsGamesLogin", s, "ButtonGooglePlusLogin", "LOGIN").gameObject;
		s.goButtonPlusRank = Btn(games, "StatsGamesRank", s, "ButtonGooglePlusShowRank", "STATS").gameObject;
		s.goScreenInvite = Go(p, "InviteScreen");
		Btn(s.goScreenInvite.transform, "StatsInviteFriends", s, "ButtonFaceBookInvite", "INVITE");
		s.wLoginScreen = Sprite(p, "LoginScreen");
		Btn(s.wLoginScreen.transform, "StatsLogin", s, "FacebookLoginClicked", "LOGIN");
		s.tutorialGoHome = Go(p, "TutorialGoHome");
		Make.Label(s.tutorialGoHome.transform, "TutorialGoHome", "HOME").gameObject.AddComponent<LabelLocalization>();
		// The ranking row template: under an inactive holder (as a prefab is outside the scene), its
		// copies are active.
		GameObject holder = Go(ui.transform, "Prefabs", false);
		UIScorePlayerView row = Make.Child<UIScorePlayerView>(holder.transform, "RankRow");
		UISprite bg = row.gameObject.AddComponent<UISprite>();
		bg.aspectRatio = 8;
		row.spriteBG = bg;
		foreach (FieldInfo f in typeof(UIScorePlayerView).GetFields())
			if (f.FieldType == typeof(Color))
				f.SetValue(row, Color.white);
		row.labelRank = Make.Label(row.transform, "Rank");
		row.labelName = Make.Label(row.transform, "Rank.name");
		row.labelScore = Make.Label(row.transform, "Rank.score");
		s.prefab = row.gameObject;
		Labels(s, "Stats.");
		return s;
	}
}
