using UnityEngine;
using System;

public class GlobalData : MonoBehaviour {

	public static string url_app_full = "https://play.google.com/store/apps/details?id=com.example.runner";
	public const string GOOGLE_PLUS_LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";
	public bool bugCameraBot = false;
	public int pointsPerEnemy;
	
	public bool DeletePrefs = false;
	public bool economyDebug = false;
	public static bool reset = false;
	
	public static GlobalData instance;
	public static CharactersData characterData;
	public static UI.STATE pantallaActual;
	public static GameObject player;
	public static UI ui;
	public static int highScore;
	public static int lastBlocWithPowerUp;
	public static bool powerShootNormal;
	
	public static  int currentCharacterPreset = 3;
	public static  int currentCharacterStyle = 0;
	
	public static STATE status = STATE.LOADING; // Our game status (state)
	
	public static bool isInTutorial = false;
	public enum RUN_STATE { STREET = 0, PARKING, STADIUM};
	
	public static bool bTutorial = false;
	
	public static int coins = 0;
	public static int totalCoins = 0;
	public static int totalCups = 0;
	public static int score = 0;
	public static double fakeScore = 0.0;
	public static int goldenBalls = 0;
	
	public static int N_POWERS = 5;
	public static int POWER_SHOOT = 0;
	public static int POWER_MAG = 1;
	public static int POWER_JUMP = 2;
	public static int POWER_2XSCORE = 3;
	public static int POWER_2XCOIN = 4;
	
	public static int[] powersActive = new int[N_POWERS];
	public static float baseMult = 1.0f;
	public static float offsetMult = 0.0f;
	public static float xMult = 1.0f;
	
	public static int level = 1;
	public static int nSamarretes = 0;
	public static int nInitialShoot = 0;
	public static int nInitialPlus5 = 0;
	
	public static int levelPowerShot = 1;
	public static int levelMagnet = 1;
	public static int levelJump = 1;
	public static int levelX2Score = 1;
	public static int levelX2Coins = 1;

	public static float samarretaDuration = 20.0f;
	
	public static int tutorialUpgradeState = 0;
	
	public static bool samarretaActive = false;
	public static bool samarretaRecharging = false;
	public static float timeSamarreta = 0.0f;
	public static float timeSamarretaRecharge = 0.0f;	
	public static float timePowerShoot = 0.0f;
	public static float powerShootZFall = 0.0f;
	public static float timePowerShotRise = 0.0f;
	
	public static float scoreMult = 1.0f;
	
	public static float timeMagnet = 0.0f;
	public static float timeJump = 0.0f;
	public static float timeTimesTwoScore = 0.0f;
	public static float timeTimesTwoCoin = 0.0f;
	
	public static int almostAcum = 0;
	
	public static bool hasInited = false;
	
	public static bool shirtAvailableTutorial = false;

	public static bool ReduceTimescaleProgressive = false;

	public static bool buyDrinkFromStore = false;

	public static Camera camera;
	public static float initialFOV;
	
	float lastTimeScale;

	public float airFOV = 100;
	public static event System.Action<int> eventQualityChanged;
	public static event System.Action eventJumpOn;
	public static event System.Action eventJumpOff;
	
	void Start()
	{
		LoadSettings();
	}

	public static void TutorialFinished()
	{
		Debug.Log("TutorialFinished");

		isInTutorial = false;
		bTutorial = false;
		Keys.SetInt("TUTORIAL_COMPLETED", 1);
	}
	
	public static void LoadState() 
	{
		LoadSettings();
		
		instance.LoadFromPrefs();
		MissionControl.Init();
	}

	public static void LoadSettings()
	{
		int savedQuality = Keys.GetInt("QUALITY_SETTINGS", -1);
		if (savedQuality == -1)
		{
			quality = (int)UI_OptionsMenu.QUALITY_LEVEL.MEDIUM;
		} else {
			quality = savedQuality;
		}
		if(ChangeToQualityIfPossible(quality))
		{
			if(eventQualityChanged != null) eventQualityChanged(quality);
		} else {
			ChangeToQualityIfPossible((int)UI_OptionsMenu.QUALITY_LEVEL.LOW);
			CallEventQualityChanged((int)UI_OptionsMenu.QUALITY_LEVEL.LOW);
		}

		int audio = PlayerPrefs.GetInt("AUDIO_ON", 1);
		bool bAudioOn = ((audio == 1) ? true : false);
		AudioManager.instance.SetMute(!bAudioOn);
	}

	//metodo para activar el gameobject del splash.Cuando el juego se pausa
	public static void activateSplash()
	{
		ui.txSplash.gameObject.SetActive(true);
	}
	
	//metodo para desactivar el gameobject del splash.Cuando se reanuda el juego
	public static void deactivateSplash()
	{
		if(ui!=null){
			ui.txSplash.gameObject.SetActive(false);	
		}
	}
	
	void Awake () {
		
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this);
		} else {
			if (this != instance)
				Destroy(this.gameObject);
		}
		
		if (hasInited == true)
			return;
		

		Time.timeScale = 1;
		timePreloadStart = Time.time;
	
		Debug.Log("Loading... RAM = " + SystemInfo.systemMemorySize.ToString() + " VRAM = " + SystemInfo.graphicsMemorySize.ToString());
		
		pantallaActual = UI.STATE.HOME;
		
		camera = Camera.main;
		initialFOV = camera.fieldOfView;
		ui = GameObject.Find("UI").GetComponent<UI>();
		if (ui == null)
		{
			Debug.Log ("Error, cannot find ui");
		}
		
		
		characterData = GameObject.Find ("CharacterData").GetComponent<CharactersData>();
		
		if (characterData == null)
		{
			Debug.Log("Error: Character Data not found!");
		}

		coins = 0;
		score = 0;
		fakeScore = 0;

		LocaleManager.loadCurrentLocale();
		ItemCosts.Init();
		
		
		if (DeletePrefs)
		{
			Keys.DeleteAll();
		}

		Application.targetFrameRate = 60;
		
		LoadFromPrefs();		
		MissionControl.Init();

		scoreMult = baseMult;
		
		hasInited = true;

	}

	public static void SetCurrentCostume() {
	}
	
	// Update is called once per frame
	void Update () {

		// A bought double-coins boost runs out in real time while the game runs.
		if (secondsLeftDoubleCoins > 0.0f)
		{
			secondsLeftDoubleCoins -= Time.unscaledDeltaTime;
			if (secondsLeftDoubleCoins <= 0.0f)
			{
				secondsLeftDoubleCoins = -1.0f;
				doubleCoinsMult = 1;
				SaveDoubleCoinsState();
			}
		}

		if (ReduceTimescaleProgressive)
		{
			if (Time.timeScale != 0.0f)
			{
				float newTimescale = Time.timeScale;
				
				
				newTimescale -= 0.5f * Time.fixedDeltaTime;
				
				if (newTimescale < 0.01f)
				{
					Time.timeScale = 0.01f;
					ReduceTimescaleProgressive = false;
				}
				else
				{
					Time.timeScale = newTimescale;
				}
			}
		}
	}
	
	/*
	 * Este metodo es para ser llamado cuando queremos iniciar una nueva
	 * partida o cuando queremos reiniciar una misma.
	 */
	public static void init(){
		score = 0;
		fakeScore = 0;
		coins = 0;
		
		offsetMult = 0.0f;
		xMult = 1.0f;
		scoreMult = (baseMult + offsetMult) * xMult;

		shirtAvailableTutorial = false;
		
		bTutorial = ((Keys.GetInt("TUTORIAL_COMPLETED", 0) == 0 ) ? true : false);
		if (bTutorial == true)
		{
			isInTutorial = true;
		}
		else
		{
			isInTutorial = false;
		}
		
		intent = 1;
		
		for (int i = 0; i < GlobalData.N_POWERS; i++)
		{
			GlobalData.powersActive[i] = 0;
		}
		
		timeJump = GetPowerDuration(POWER_JUMP);
		timeTimesTwoScore = GetPowerDuration(POWER_2XSCORE);
		timeTimesTwoCoin = GetPowerDuration(POWER_2XCOIN);
		timeMagnet = GetPowerDuration(POWER_MAG);
		timePowerShoot = GetPowerDuration(POWER_SHOOT);

		powerShootZFall = 0.0f;
		timePowerShotRise = 0.0f;
		
		lastBlocWithPowerUp = 0;
		
		MissionControl.RunEnded();
	}

	public static void removePowers(){
		for (int i = 0; i < GlobalData.N_POWERS; i++)
		{
			GlobalData.powersActive[i] = 0;
		}
		
		timeJump = GetPowerDuration(POWER_JUMP);
		timeTimesTwoScore = GetPowerDuration(POWER_2XSCORE);
		timeTimesTwoCoin = GetPowerDuration(POWER_2XCOIN);
		timeMagnet = GetPowerDuration(POWER_MAG);
		timePowerShoot = GetPowerDuration(POWER_SHOOT);
	}

	public static void generatePowerShootCoins(){
	}
	
	void LoadFromPrefs()
	{
		bTutorial = ((Keys.GetInt("TUTORIAL_COMPLETED", 0) == 0 ) ? true : false);
		
		// No saved count is a new player, who starts with 3; a saved 0 stays 0.
		nSamarretes = Keys.GetInt("N_SAMARRETES", -1);
		if (nSamarretes == -1)
		{
			nSamarretes = 3;
		}
		else
		{
			nSamarretes = Mathf.Clamp(nSamarretes, 0, int.MaxValue);
		}
		
		nInitialShoot = Keys.GetInt("N_I_SHOT", 0);
		if (nInitialShoot != 0)
		{
			nInitialShoot = Mathf.Clamp(nInitialShoot, 0, int.MaxValue);
		}
	
		
		nInitialPlus5 = Keys.GetInt("N_I_PLUS", 0);
		if (nInitialPlus5 != 0)
		{
			nInitialPlus5 = Mathf.Clamp(nInitialPlus5, 0, int.MaxValue);
		}		
				
		totalCoins = Keys.GetInt("TOTAL_COINS",0);
		totalCups = Keys.GetInt("TOTAL_CUPS",0);
		
		highScore = Keys.GetInt("HIGHS",0);
		
		levelPowerShot = Keys.GetInt("LPS", 1);
		levelPowerShot = Mathf.Clamp(levelPowerShot, 1, 5);
		
		levelMagnet = Keys.GetInt("LM", 1);
		levelMagnet = Mathf.Clamp(levelMagnet, 1, 5);

		levelJump = Keys.GetInt("LJ", 1);
		levelJump = Mathf.Clamp(levelJump, 1, 5);
		
		levelX2Score = Keys.GetInt("LX2SCORE", 1);
		levelX2Score = Mathf.Clamp(levelX2Score, 1, 5);
		
		levelX2Coins = Keys.GetInt("LX2COIN", 1);
		levelX2Coins = Mathf.Clamp(levelX2Coins, 1, 5);		
		
		LoadCurrentCostume();
		
		for (int i = 0; i < characterData.characters.Length; i++)
		{
			CharactersData.Character ch = characterData.characters[i];
			ch.name = LocaleManager.getLiteral(ch.localeKey);

			string costumeKey = "COSTUME_" + ch.presetNum.ToString();
			
			string encrypted = Keys.GetString(costumeKey,string.Empty);
			if (encrypted == string.Empty)
				continue;
			string val = EncDec.Decrypt(encrypted, "COSTUME_KEY_PLACEHOLDER_" + costumeKey);
			if (val == "of course")
				ch.purchased = true;
			else if (val == "sorry nope")
				ch.purchased = false;
		}
		
		secondsLeftDoubleCoins = Keys.GetFloat("DOUBLE_COINS_TIME", -1f);
		if (secondsLeftDoubleCoins == -1f)
		{
			doubleCoinsMult = 1;
		}
		else
		{
			doubleCoinsMult = 2;
		}
	}
	
	void OnApplicationQuit()
	{
		SaveDoubleCoinsState();
		ScheduleLocalNotification();		
		SaveDoubleCoinsState();
		Keys.SaveCloudState();
	}
	
	public static void SavePurchasedCostumes()
	{
		for (int i = 0; i < characterData.characters.Length; i++)
		{
			CharactersData.Character ch = characterData.characters[i];
			string costumeKey = "COSTUME_" + ch.presetNum.ToString();
			string encVal = EncDec.Encrypt(ch.purchased?"of course":"sorry nope", "COSTUME_KEY_PLACEHOLDER_" + costumeKey);
			Keys.SetString(costumeKey, encVal);
		}
	}
	
	public static bool BuyCostume(int index)
	{
		CharactersData.Character ch = characterData.characters[index];
		if (ch.cost.costType == CharactersData.Character.COST.COST_TYPE.INGOTS)
		{
			if (totalCoins >= ch.cost.cost)
			{
				mobileIntegration.trackEvent("Lingotes Gastados", "Personaje", "LingotesGastadas-Personaje-" + characterData.characters[index].name, ch.cost.cost);
				totalCoins -= ch.cost.cost;
				SaveCoins();
				ch.purchased = true;
				SavePurchasedCostumes();
				MissionControl.UpdateMission(MissionControl.MISSION_TYPE.SPEND_COINS, ch.cost.cost);
				return true;
			}
		}
		else if (ch.cost.costType == CharactersData.Character.COST.COST_TYPE.DIAMONDS)
		{
			if (totalCups >= ch.cost.cost)
			{
				mobileIntegration.trackEvent("Diamantes Gastados", "Personajes", "DiamantesGastados-Personaje-" + characterData.characters[index].name, ch.cost.cost);
				totalCups -= ch.cost.cost;
				SaveCups();
				ch.purchased = true;
				SavePurchasedCostumes();
				return true;
			}
			
		}
		
		return false;
	}
	
	public static bool BuyWithCups( ItemCosts.ITEM item)
	{
		int cost = (int)ItemCosts.costs[item];
		if (totalCups >= cost)
		{
			totalCups -= cost;
			SaveCups();
			return true;
		}
		
		return false;
	}
	
	public static bool Buy(ItemCosts.ITEM item)
	{
		int cost;
		if (item == ItemCosts.ITEM.SKIP)
		{
			cost = GetSkipCost(MissionControl.missionLevel);
		}
		else
		{
			cost = (int)ItemCosts.costs[item];

			if(totalCoins >= cost && item!=ItemCosts.ITEM.SHIRT){
				mobileIntegration.trackEvent("Coins Gastadas", "Store", "CoinsGastadas-Store-Objeto-" + item.ToString(), cost);
			}else if(totalCoins >= cost){
				
				if(buyDrinkFromStore){
					mobileIntegration.trackEvent("Coins Gastadas", "Store", "CoinsGastadas-Store-Objeto-" + item.ToString(), cost);
				}else{
					mobileIntegration.trackEvent("Coins Gastadas", "Inicio", "CoinsGastadas-Inicio-Objeto-" + item.ToString(), cost);
				}
			}
		}
		
		if (totalCoins >= cost)
		{
			totalCoins -= cost;
			SaveCoins();
			if (item == ItemCosts.ITEM.GOLDEN_BALL)
			{
				MissionControl.UpdateMission(MissionControl.MISSION_TYPE.BUY, 1);
			}
			
			if (item != ItemCosts.ITEM.SKIP)
			{
				MissionControl.UpdateMission(MissionControl.MISSION_TYPE.SPEND_COINS, cost);
			}
			
			return true;
		}
		
		return false;
	}
	
	public static void AwardCoins(int num)
	{
		totalCoins += num;
		
		SaveCoins(); //Reward From Store
	}
	
	public static void AwardCups(int num)
	{
		totalCups += num;

		SaveCups(); //Reward From Store
	}
	
	public static void AwardPlus5(int num)
	{
		nInitialPlus5 += num;
		SaveInitialItems(); //Reward From Store
	}
	
	public static void AwardInitialShoot(int num)
	{
		nInitialShoot += num;
		SaveInitialItems(); //Reward From Store
	}
	
	public static void AwardShirt(int num)
	{
		nSamarretes += num;
		SaveSamarretesData(); //Reward From Store
		
	}
	
	public static void AwardPlayer(CharactersData.Character.MODEL model)
	{
		ui.charController.buyCharacter(model);
	}
	
	public static void LoadCurrentCostume()
	{
		string costume_preset = Keys.GetString("COSTUME", string.Empty);
		if( costume_preset == string.Empty)
		{
			currentCharacterPreset = 3;
		}
		else
		{
			int value;
			bool parsed = int.TryParse(EncDec.Decrypt(costume_preset,"COSTUME_KEY_PLACEHOLDER"), out value);
			if (parsed) 
			{
				currentCharacterPreset = value;
			}
		}
		
		if (currentCharacterPreset > characterData.characters.Length)
			currentCharacterPreset = 3;
	}
	
	public static void SaveCurrentCostume()
	{
		string encrypted = EncDec.Encrypt(currentCharacterPreset.ToString(), "COSTUME_KEY_PLACEHOLDER");
		Keys.SetString("COSTUME",encrypted);

		encrypted = EncDec.Encrypt(currentCharacterStyle.ToString(), "COSTUME_KEY_PLACEHOLDER");
		Keys.SetString("COSTUME_STYLE",encrypted);

	}
	
	public static void SavePowers()
	{
		Keys.SetInt("LPS",levelPowerShot);
		Keys.SetInt("LJ",levelJump);
		Keys.SetInt("LM",levelMagnet);
		Keys.SetInt("LX2SCORE",levelX2Score);
		Keys.SetInt("LX2COIN",levelX2Coins);
	}
	
	public static void SetAchievement(int _penaltyNum, bool _completed, int _stars)
	{
	}

	public static void GetAchievement(int _penaltyNum, ref bool _completed, ref int _stars)
	{
	}
	
	public static void SaveSamarretesData()
	{
		Keys.SetInt("N_SAMARRETES",nSamarretes);
	}
	
	public static void SaveInitialItems()
	{
		Keys.SetInt("N_I_SHOT",nInitialShoot);
		Keys.SetInt("N_I_PLUS",nInitialPlus5);
	}
	
	
	public static void SaveHighScore()
	{
		Keys.SetInt("HIGHS",highScore);		
	}
	
	public static void SaveCoins()
	{
		Keys.SetInt("TOTAL_COINS",totalCoins);
		ui.uiHome.updateLabels();
	}

	public static void SaveCups()
	{
		Keys.SetInt("TOTAL_CUPS",totalCups);
		ui.uiHome.updateLabels();
	}

	
	public static bool DidUseSaveMe()
	{
		return (Keys.GetString("DID_SAVE_ME", string.Empty) != string.Empty);
	}
	
	public static void SaveDidUseSaveMe()
	{
		Keys.SetString("DID_SAVE_ME","yes");
	}

	public static bool DidTutorialUpgrade()
	{
		return (Keys.GetString("DID_TUTORIAL_UPGRADE", string.Empty) != string.Empty);
	}
	
	public static void DoneTutorialUpgrade()
	{
		Keys.SetString("DID_TUTORIAL_UPGRADE","yes");
	}


	public static void resetInstanceUI(){
		
		GameObject go = GameObject.Find("UI");
		if(go){
			ui = go.GetComponent<UI>();
		}
		
		camera = Camera.main;
		
	}
	
	public bool isPaused()
	{
		return (Time.timeScale == 0.0f);
	}
	
	public void Pause(bool customLastTimescale = false)
	{
		if (customLastTimescale == false)
			lastTimeScale = Time.timeScale;
		
		Time.timeScale = 0.0f;
		ui.uiGame.PauseGUI();
	}
	
	public void Resum()
	{
		ui.uiGame.ResumGUI();
		
		Time.timeScale = lastTimeScale;
	}
	
	public static void RunEnded()
	{
		MissionControl.RunEnded();
		
		//total coins
		totalCoins += coins;
		SaveCoins();

		
		if (instance.bugCameraBot)
		{
			pantallaActual = UI.STATE.HOME;
			Application.LoadLevel("mainmenu");
		}
		else
		{
			ui.uiGame.finalScore.gameObject.SetActive(true);
			ui.uiGame.finalScore.Reset();
		}
	}

	public static void CheckHighScoreRunEnd()
	{
		if (score > highScore)
		{
			int finalScore = Mathf.Max(score, CloudScore.GetInstance().GetMyCloudScore(0));
			
			highScore = finalScore;
			SaveHighScore();
			
			CloudScore.GetInstance().SendScore(finalScore, 0, null);
			
			mobileIntegration.sendScoreGame(finalScore, GlobalData.GOOGLE_PLUS_LEADERBOARD_ID);
		}
		
		Keys.SaveCloudState();
		
	}	
	
	private void ScheduleLocalNotification()
	{
		//scheduleLocalNotiy for 3 days
		string notificationText = LocaleManager.getLiteral("missatge_local_notification_" + UnityEngine.Random.Range(2,6).ToString());
		mobileIntegration.createNotification(notificationText,notificationText, 3*24*3600000,"soccer_runner_3_days_notification");
		
		//schedule localNotify for 1 day (we only can save on e local notify at the time in Android)
		notificationText = LocaleManager.getLiteral("missatge_local_notification_1");
		mobileIntegration.createNotification(notificationText,notificationText, 1*24*3600000,"soccer_runner_1_days_notification");
	}
	
	
	void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus == true)
		{
#if UNITY_ANDROID
			Screen.orientation = ScreenOrientation.Portrait;
#elif UNITY_IPHONE
			Screen.orientation = ScreenOrientation.Portrait;
#endif
		}
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if (Time.timeScale <= 0.00001f && pauseStatus == false)
			return;
		
		if (pauseStatus == true)
		{
			ScheduleLocalNotification();			
			SaveDoubleCoinsState();			
			Keys.SaveCloudState();
		}
		else
		{
			Application.targetFrameRate = 60;
			
#if UNITY_ANDROID
			Screen.orientation = ScreenOrientation.Portrait;
#elif UNITY_IPHONE
			Screen.orientation = ScreenOrientation.Portrait;
#endif
		}
	}
	
	public static float GetPowerDuration(int power)
	{
		if (power == POWER_SHOOT)
		{
			if (levelPowerShot == 1)
				return 6.0f;
			else if (levelPowerShot == 2)
				return 8.0f;
			else if (levelPowerShot == 3)
				return 10.0f;
			else if (levelPowerShot == 4)
				return 12.0f;
			else if (levelPowerShot == 5)
				return 18.0f;
		}
		else if (power == POWER_MAG)
		{
			if (levelMagnet == 1)
				return 7.0f;
			else if (levelMagnet == 2)
				return 9.0f;
			else if (levelMagnet == 3)
				return 12.0f;
			else if (levelMagnet == 4)
				return 15.0f;
			else if (levelMagnet == 5)
				return 18.0f;
		}
		else if (power == POWER_JUMP)
		{
			if (levelJump == 1)
				return 7.0f;
			else if (levelJump == 2)
				return 9.0f;
			else if (levelJump == 3)
				return 12.0f;
			else if (levelJump == 4)
				return 15.0f;
			else if (levelJump == 5)
				return 18.0f;
		}
		else if (power == POWER_2XSCORE)
		{
			if (levelX2Score == 1)
				return 7.0f;
			else if (levelX2Score == 2)
				return 9.0f;
			else if (levelX2Score == 3)
				return 12.0f;
			else if (levelX2Score == 4)
				return 15.0f;
			else if (levelX2Score == 5)
				return 18.0f;
		}
		else if (power == POWER_2XCOIN)
		{
			if (levelX2Coins == 1)
				return 10.0f;
			else if (levelX2Coins == 2)
				return 13.0f;
			else if (levelX2Coins == 3)
				return 18.0f;
			else if (levelX2Coins == 4)
				return 21.0f;
			else if (levelX2Coins == 5)
				return 25.0f;
		}
		
		return 7.0f;
	}
	
	public enum STATE
	{
		RUN,
		TACKLE,
		JUMP,
		DIE,
		ALMOST_DIE,
		LOADING,
		READY,
		POWER_UP_SHOOT,
		ANIMATING_POWER_SHOOT,
		
		RECEIVE_BALL,
		MISTAKE_FRONT,
		PENALTY,
		ANIMATING_PENALTY_SHOT
	}
	
	public static bool ChangeToQualityIfPossible(int newQuality)
	{	
		int memorySize = SystemInfo.systemMemorySize;
		bool possible = false;
		
		if (newQuality == (int)UI_OptionsMenu.QUALITY_LEVEL.LOW)
		{
			possible = true;
		}
		else if (memorySize >= 500)
		{
			possible = true;
		}

		if (possible)
		{
			quality = newQuality;
			Keys.SetInt("QUALITY_SETTINGS", newQuality);
		}
		
		return possible;
	}
	
	public static void CallEventQualityChanged(int n)
	{
		if (eventQualityChanged != null)
			eventQualityChanged(n);		
	}
	
	public static int quality;
	public static float timePreloadStart;
	
	//Calculo coste para saltarse una mision
	public static int GetSkipCost(int mission)
	{
		int skipCost = 0;
	
		int missionPassed = 0;
		for (int i = 0; i < MissionControl.activeMissions.Length; i++)
		{
			if (MissionControl.activeMissions[i].completed == true)
				missionPassed ++;
		}

		if (MissionControl.missionLevel >= 1 && MissionControl.missionLevel < 5) // misiones del 1 al 4
		{
			if (missionPassed == 0)
			{
				return 300;
			}
			else if (missionPassed == 1)
			{
				return 600;
			}
			else
			{
				return 900;
			}
		}
		else if (MissionControl.missionLevel >= 5 && MissionControl.missionLevel < 10) // misiones del 5 al 9
		{
			if (missionPassed == 0)
			{
				return 600;
			}
			else if (missionPassed == 1)
			{
				return 1000;
			}
			else
			{
				return 2000;
			}
		}
		else if (MissionControl.missionLevel >= 10 && MissionControl.missionLevel < 15) // misiones del 10 al 14
		{
			if (missionPassed == 0)
			{
				return 2000;
			}
			else if (missionPassed == 1)
			{
				return 3000;
			}
			else
			{
				return 5000;
			}
		}
		else if (MissionControl.missionLevel >= 15 && MissionControl.missionLevel < 20) // misiones del 15 al 19
		{
			if (missionPassed == 0)
			{
				return 3000;
			}
			else if (missionPassed == 1)
			{
				return 4000;
			}
			else
			{
				return 6000;
			}
		}
		else if (MissionControl.missionLevel >= 20 && MissionControl.missionLevel < 25) // misiones del 20 al 24
		{
			if (missionPassed == 0)
			{
				return 4000;
			}
			else if (missionPassed == 1)
			{
				return 5000;
			}
			else
			{
				return 7000;
			}
		}
		else if (MissionControl.missionLevel >= 25 && MissionControl.missionLevel < 32) // misiones del 25 al 31
		{
			if (missionPassed == 0)
			{
				return 5000;
			}
			else if (missionPassed == 1)
			{
				return 6000;
			}
			else
			{
				return 8000;
			}
		}
		else if (MissionControl.missionLevel >= 32 && MissionControl.missionLevel < 34) // misiones del 32 al 33
		{
			if (missionPassed == 0)
			{
				return 6000;
			}
			else if (missionPassed == 1)
			{
				return 7000;
			}
			else
			{
				return 9000;
			}
		}
		else if (MissionControl.missionLevel >= 34 && MissionControl.missionLevel < 36) // misiones del 34 al 35
		{
			if (missionPassed == 0)
			{
				return 7000;
			}
			else if (missionPassed == 1)
			{
				return 8000;
			}
			else
			{
				return 10000;
			}
		}
		else if (MissionControl.missionLevel >= 36 && MissionControl.missionLevel < 38)// misiones del 36 al 37
		{
			if (missionPassed == 0)
			{
				return 8000;
			}
			else if (missionPassed == 1)
			{
				return 10000;
			}
			else
			{
				return 15000;
			}
		}
		else if (MissionControl.missionLevel >= 38 && MissionControl.missionLevel < 40)// misiones del 38 al 39
		{
			if (missionPassed == 0)
			{
				return 15000;
			}
			else if (missionPassed == 1)
			{
				return 20000;
			}
			else
			{
				return 25000;
			}
		}
		else if(MissionControl.missionLevel>=40)// misiones del 40 en adelante
		{
			if (missionPassed == 0)
			{
				return 25000;
			}
			else if (missionPassed == 1)
			{
				return 30000;
			}
			else
			{
				return 35000;
			}
		}
		return skipCost;
	}
	
	public static int GetCupsSaveMe()
	{
		switch (intent)
		{
		case 1:
			return 2;
		case 2:
			return 8;
		case 3:
			return 16;
		case 4:
			return 20;
		case 5:
			return 25;
		case 6:
			return 30;
		case 7:
			return 30;
		case 8:
			return 30;
		default:
			return 30;
		}
	}

	
	public static int doubleCoinsMult = 1;
	
	public static void AwardDoubleCoins(int minutes)
	{
		doubleCoinsMult = 2;
		if (secondsLeftDoubleCoins > 0)
		{
			secondsLeftDoubleCoins += minutes * 60.0f;
		}
		else
		{
			secondsLeftDoubleCoins = minutes * 60.0f;
		}
	
		SaveDoubleCoinsState();
	}
	
	public static void SaveDoubleCoinsState()
	{
		if (secondsLeftDoubleCoins < 0.0f)
		{
			Keys.SetString("DOUBLE_COINS_TIME", string.Empty);
		}
		else
		{
			Keys.SetString("DOUBLE_COINS_TIME", secondsLeftDoubleCoins.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
	}
	
	public static int intent = 1;
	
	public static float secondsLeftDoubleCoins = -1.0f;


#region Share
	public static int iSecondsShareDelay = 3600; //1 hour
	
	public static bool CanShare(ref System.DateTime lastTime)
	{
		string lastSharedStr = Keys.GetString("day_shared",string.Empty);
		if(lastSharedStr == string.Empty){
			return true;
		}
		
		if(DateTime.TryParse(lastSharedStr,out lastTime)){
			int timeSec = Mathf.FloorToInt((float)((DateTime.Now.Subtract(lastTime)).TotalSeconds));
			if(timeSec >= iSecondsShareDelay){
				return true;
			}
		}
	
		return false;
	}
	
	public static void SetSharetime()
	{

		string lastSharedStr = System.DateTime.Now.ToString();

		
		Keys.SetString("day_shared", lastSharedStr); 
	}
	
#endregion
	
	public static int GetNumberCupsRewardForMission(int mission){
		
		int cupsReward;
		
		cupsReward = 5;
		
		return cupsReward;
	}
	
		
		//for naming each mission except the boss mission
		public static string GetAliasName(int mission){
		
		string alias;
			
			alias = LocaleManager.getLiteral("mission_alias_num_"+mission);
			if(alias == "mission_alias_num_"+mission){
				return "Nobita";
			}
			
			return alias;
	}
}
