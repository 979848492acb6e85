/*
 * Drives the in-game HUD. Each frame it refreshes the score, multiplier and coin labels, advances
 * or retires the power buttons in the power table, and counts down to the next friend or own score
 * to beat. The power buttons are a fixed pool of UIPower children, collected in Start into a
 * static list. AddPowerGUI, RemovePowerGUI and ConvertPower pick slots from that pool, and
 * RepositionTable reorders it so active slots come first. Reset prepares a run by rebuilding the
 * pool, clearing the pickup counter, queuing the scores to beat and offering the drink and
 * initial-item buttons, while button handlers spend stored items through GlobalData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGameController : UIPanelGeneric
{
    public List<EventDelegate> onFinishMultAnim;
    public UISaveMe         uiSaveMe;
    public UILabel          labelCoins;
    public UILabel          labelScore;
    public UILabel          labelMult;
    public UIFinalScore     finalScore;
    public UISwipeController uiSwipe;
    
    public UISprite         srpiteBitxus;
    public UILabel          labelDoubleCoins;
    public UISprite         fillBitxos;
    public UISprite         spriteBitxos;
    public UILabel          labelBitxos;
    /// <summary>
    /// Pickup count for the current run; it drives the fill bar and the one-off reward at 50.
    /// </summary>
    public int              comptadorBitxos;
    public bool             hasGivenMBox;
    
    public UIPanel lowPanel;
    public UITable tablepower;
    public bool bInitialShotShown;

    public UIPause uiPause;
    public GameObject pauseButGO;
    public GameObject lowView;
    public GameObject powersView;
    public List<UISprite> coins;
    
    public UIFriendSuperation friendSuperation;
    /// <summary>
    /// Profiles whose score is still to be passed, filled by SetupScoreBeatFriends and taken one at
    /// a time by Update.
    /// </summary>
    private Queue<FBprofile> queueSuperation = new Queue<FBprofile>();
    
    public UIInfoTutorial infoTutorial;
    
    private TweenAlpha tweenAlphaMult;
    private TweenScale tweenScaleMult;
    private float xOffsetToMove;
    
    /// <summary>
    /// Guards friendSuperation.Initialize so it runs only on the first Reset.
    /// </summary>
    private bool init = false;
    private bool bInitialPlus5Clicked;
    private bool bInitialShotClicked;
    /// <summary>
    /// False until SetupScoreBeatFriends has filled the queue, including while friend scores are
    /// still loading; Update skips the score-to-beat display while it is false.
    /// </summary>
    private bool superationInitialized = false;
    /// <summary>
    /// Profile currently shown in friendSuperation; null when no target is being tracked.
    /// </summary>
    private FBprofile currentSupProfile = null;
    
    public bool hasPickedBox;
    
    /// <summary>
    /// Static so the static getters can reach it; RepositionTable reorders this list in place, so
    /// an index into it holds only until the next reposition.
    /// </summary>
    private static List<UIPower> powers;
    /// <summary>
    /// One entry per slot in powers; InitPowerGUI sets every entry to 1.
    /// </summary>
    private static int[] powersAvailability;
    private static UITable staticTablePower;
    
    private Vector3 initialTablePos;
    private int lastGKDefeated;

    public static float lastTimeScale;
    /// <summary>
    /// Set by UpdatePowerGUI when a drink update finds no slot to refresh, so that ResumGUI can
    /// show the drink button later.
    /// </summary>
    private bool showDrinkWhenResum;
    /// <summary>
    /// Time.time at which the initial-item buttons are withdrawn; any value not above zero means no
    /// withdrawal is pending.
    /// </summary>
    private float timeHideInitialButtons = -1f;

    /// <summary>
    /// Collects the power buttons under the table once. Reset, Update and every power helper read
    /// this list, and powersAvailability gets one entry per button.
    /// </summary>
    private void Start()
    {
        UIPower[] thePowers = tablepower.transform.GetComponentsInChildren<UIPower>();
        powers = new List<UIPower>(thePowers);
        tweenAlphaMult = labelMult.gameObject.GetComponent<TweenAlpha>();
        tweenScaleMult = labelMult.gameObject.GetComponent<TweenScale>();
        powersAvailability = new int[powers.Count];
        staticTablePower = tablepower;
        hasGivenMBox = false;
        GlobalData.resetInstanceUI();
    }

    /// <summary>
    /// Returns the shared static array itself, so callers see later writes made by InitPowerGUI.
    /// </summary>
    static public int[] GetPowersAvailability()
    {
        return powersAvailability;
    }

    public void ResetInitialShot()
    {
        bInitialShotClicked = false;
    }

    /// <summary>
    /// Runs as the onFinished handler of the pop started by DoMultAnimation. It turns the scale
    /// tween into a 0.6 s pulse between 1 and 1.3 and unregisters itself, so later finishes of the
    /// tween do not repeat this setup.
    /// </summary>
    public void LoopMultAnim()
    {
        tweenScaleMult.enabled = true;
        tweenScaleMult.from = Vector3.one;
        tweenScaleMult.to = Vector3.one * 1.3f;
        tweenScaleMult.duration = 0.6f;
        tweenScaleMult.style = UITweener.Style.Loop;
        EventDelegate.Remove(tweenScaleMult.onFinished, LoopMultAnim);
        tweenScaleMult.ResetToBeginning();
        tweenAlphaMult.PlayForward();
    }

    /// <summary>
    /// Stops the multiplier pulse and snaps the label back to scale 1, so a new run does not start
    /// with a leftover enlarged label.
    /// </summary>
    public void ResetMultAnimation()
    {
        tweenScaleMult.from = Vector3.one;
        tweenScaleMult.transform.localScale = new Vector3(1, 1, 1);
        tweenScaleMult.enabled = false;
    }

    /// <summary>
    /// Plays a 0.2 s pop from scale 1 to 4 with a fade, then chains into LoopMultAnim through
    /// onFinished. ResetToBeginning before PlayForward restarts the tweens even if they are
    /// mid-play.
    /// </summary>
    public void DoMultAnimation()
    {
        tweenScaleMult.from = Vector3.one;
        tweenScaleMult.to = new Vector3(4, 4, 1);
        tweenScaleMult.duration = 0.2f;
        tweenScaleMult.style = UITweener.Style.Once;
        EventDelegate.Add(tweenScaleMult.onFinished, LoopMultAnim);
        tweenAlphaMult.ResetToBeginning();
        tweenScaleMult.ResetToBeginning();
        tweenAlphaMult.PlayForward();
        tweenScaleMult.PlayForward();
    }
    
    public void resetParts() {
        Invoke("deactivateGoal", 5.0f);
    }
    
    void deactivateGoal () {
    }
    
    /// <summary>
    /// Labels are refreshed before the power controller check, so the score still updates when no
    /// power controller exists; the power table is only touched after that check.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown (KeyCode.Escape) ||       // StandAlone
            Input.GetKeyDown (KeyCode.Menu))           // Android
        {

            // ButtonPause ignores the key when the HUD is hidden or the game is already paused.
            ButtonPause();
        }
        
        // Playing time is accumulated only while this panel is visible.
        if (visible)
            AdsManager.fGameDuration += Time.deltaTime;
 
        if (superationInitialized)
        {
            // The remaining gap is recomputed each frame while the card is on screen and not
            // animating. For example, a target of 1200 with a score of 900 shows 300. Once the
            // score reaches 1200, the card shows 0, hides over 0.3 s and the target is dropped.
            if (friendSuperation.GetVisible() && currentSupProfile != null && !friendSuperation.GetIsAnimating())
            {
                // Scores are stored as strings under key 0, so the target is parsed again on every
                // frame.
                int remainingScore = int.Parse(currentSupProfile.scores[0]) - GlobalData.score;
                
                if (remainingScore <= 0)
                {
                    friendSuperation.SetScore(0);
                    friendSuperation.Hide(.3f);
                    currentSupProfile = null;
                }
                else
                {
                    friendSuperation.SetScore(remainingScore);
                }
            }
            
            // A new target is taken only when the card is fully hidden and idle, so targets appear
            // one after another in queue order.
            if (queueSuperation.Count > 0 && !friendSuperation.GetVisible() && !friendSuperation.GetIsAnimating ())
            {
                currentSupProfile = queueSuperation.Dequeue();
                
                int remainingScore = int.Parse(currentSupProfile.scores[0]) - GlobalData.score;
                friendSuperation.SetScore(remainingScore);
                // The picture is cleared first so the previous target's image is not shown while
                // the new one downloads; the callback sets it whenever the fetch completes.
                friendSuperation.SetTexture(null);
                
                SocialUtil.GetInstance().FetchImageFromURLAsync(currentSupProfile.picture, delegate(Texture2D theTexture, string data) {
                    friendSuperation.SetTexture(theTexture);
                });

                friendSuperation.Show(.2f);

            }
        }
        
        UpdateLabels();
        
        if (Game.Instance.playerController == null || Game.Instance.playerController.powerController == null || Game.Instance.playerController.powerController.Powers == null)
        {
            return;
        }
        
        // For example, a button shown at Time.time 12 sets the deadline to 17. On the first frame
        // at or after 17, the deadline returns to -1 and any initial-shot, +5 and checkpoint
        // buttons still waiting for a press are removed.
        if (Time.time >= timeHideInitialButtons && timeHideInitialButtons > 0)
        {
            timeHideInitialButtons = -1f;
            RemovePowerGUI(UIPower.TYPE.INITIAL_PLUS_FIVE, UIPower.STATUS.WAITING_FOR_PRESS);
            RemovePowerGUI(UIPower.TYPE.CHECKPOINT, UIPower.STATUS.WAITING_FOR_PRESS);
            RemovePowerGUI(UIPower.TYPE.INITIAL_SHOT, UIPower.STATUS.WAITING_FOR_PRESS);
        }
        
        // With time effectively stopped, the table is hidden and power timers are not advanced, so
        // they continue from where they were.
        if (Time.timeScale < 0.001f)
        {
            tablepower.gameObject.SetActive(false);
            return;
        }
        else
        {
            if (!tablepower.gameObject.activeSelf)
                tablepower.gameObject.SetActive(true);
        }
        
        // Counts visible slots while updating them. A finished drink is set blinking instead of
        // being removed; every other finished power frees its slot.
        int activePowers = 0;
        for (int i = 0; i < powers.Count; i++)
        {
            if (!powers[i].gameObject.activeSelf)
                continue;

            activePowers++;

            if (powers[i].isPowerEnd())
            {
                if (powers[i].getPower() == UIPower.TYPE.DRINK)
                {
                    powers[i].SetStatus(UIPower.STATUS.BLINKING);
                }
                else
                    powers[i].RemovePower(i);
            }
            else
            {
                powers[i].UpdateData();
            }
        }
        // Slides the table to an x of -39 per active slot; for example, three active slots give x
        // = -117. The 0.1 s tween is begun again on each frame that reaches here.
        TweenPosition.Begin(tablepower.gameObject, .1f, new Vector3(-activePowers * 78.0f/2.0f,
                                                               tablepower.transform.localPosition.y,
                                                               tablepower.transform.localPosition.z));
    }

    public void RepositionTableHandler()
    {
        RepositionTable(.3f);
    }

    /// <summary>
    /// Called per pickup: it increments the count, grants one golden ball at the 50th pickup, and
    /// moves the marker sprite along the fill bar.
    /// </summary>
    public void updateBitxoCounter() {

        comptadorBitxos++;

        // The reward is given once per run, on the 50th pickup; hasGivenMBox is cleared in Start
        // and in Reset.
        if (comptadorBitxos >= 50 && !hasGivenMBox)
        {
            hasGivenMBox = true;
            GlobalData.goldenBalls++;
        }

        // For example, 25 pickups give a fillAmount of 0.5, and the marker is placed half the
        // bar's width from the bar's origin.
        fillBitxos.fillAmount = comptadorBitxos / 50.0f;

        Vector3 posWin = Vector3.right * fillBitxos.fillAmount * fillBitxos.width;
        spriteBitxos.transform.localPosition = posWin;
        
        // Both tweens are rewound before playing, so each pickup restarts the pulse.
        spriteBitxos.gameObject.GetComponent<TweenColor>().ResetToBeginning();
        spriteBitxos.gameObject.GetComponent<TweenScale>().ResetToBeginning();
        spriteBitxos.gameObject.GetComponent<TweenColor>().PlayForward();
        spriteBitxos.gameObject.GetComponent<TweenScale>().PlayForward();
        
        labelBitxos.text = "" + comptadorBitxos;
    }



    /// <summary>
    /// Orders the pool so active slots come first in their current order and inactive ones follow.
    /// It does this by naming each object with its slot number and sorting by name. The table then
    /// lays out its children, and each active power transitions from its saved position over the
    /// given seconds.
    /// </summary>
    public void RepositionTable(float seconds)
    {
        int slotNumber = 1;
        for (int i = 0; i < powers.Count; i++)
        {
            if (!powers[i].gameObject.activeSelf)
                continue;

            powers[i].gameObject.name = slotNumber.ToString();
            slotNumber++;
        }
        for (int i = 0; i < powers.Count; i++)
        {
            if (powers[i].gameObject.activeSelf)
                continue;

            powers[i].gameObject.name = slotNumber.ToString();
            slotNumber++;
        }
        powers.Sort(delegate(UIPower s1, UIPower s2) {
            return s1.gameObject.name.CompareTo(s2.gameObject.name);
        });
        for (int i = 0; i < powers.Count; i++)
        {
            if (!powers[i].gameObject.activeSelf)
                continue;

            // Positions are saved before Reposition moves the children, so each transition has a
            // starting point.
            powers[i].SavePosition();
        }

        staticTablePower.Reposition();

        for (int i = 0; i < powers.Count; i++)
        {
            if (!powers[i].gameObject.activeSelf)
                continue;

            powers[i].SmoothlyTransitionToNewPosition(seconds);
        }
    }

    /// <summary>
    /// Offers the initial shot only when one is owned and the game is not in the tutorial, and
    /// starts the 5-second window after which Update withdraws it.
    /// </summary>
    public void ShowInitialShot()
    {
        if (GlobalData.nInitialShoot > 0 && !GlobalData.isInTutorial)
        {
            AddPowerGUI (UIPower.TYPE.INITIAL_SHOT, UIPower.STATUS.WAITING_FOR_PRESS);
            
            timeHideInitialButtons = Time.time + 5f;
        }
    }
    
    public void ShowInitialPlus5()
    {
        if (GlobalData.nInitialPlus5 > 0 && !GlobalData.isInTutorial)
        {
            timeHideInitialButtons = Time.time + 5f;
            AddPowerGUI (UIPower.TYPE.INITIAL_PLUS_FIVE, UIPower.STATUS.WAITING_FOR_PRESS);
        }
    }
    
    public void ShowGK()
    {
    }

    /// <summary>
    /// Builds the queue of scores to overtake. Friend scores with a non-zero entry at key 0 are
    /// enqueued from the last list entry to the first. Without friend scores, it falls back to the
    /// player's logged-in profile, then to a local profile carrying the localized ME text and the
    /// stored high score. With none of these, the queue stays empty and no card is shown.
    /// </summary>
    private void SetupScoreBeatFriends()
    {
        queueSuperation.Clear();

        if (CloudScore.m_FriendScores.Count > 0)
        {
            for (int i = CloudScore.m_FriendScores.Count - 1; i >= 0; i--)
            {
                if (CloudScore.m_FriendScores[i].scores.ContainsKey(0) &&
                        CloudScore.m_FriendScores[i].scores[0] != "0")
                    queueSuperation.Enqueue(CloudScore.m_FriendScores[i]);
            }
        }
        else if (FacebookCore.GetInstance().isLoggedIn() && FacebookCore.GetInstance().me.scores.ContainsKey(0))
        {
            queueSuperation.Enqueue(FacebookCore.GetInstance().me);
        }
        else if (GlobalData.highScore > 0)
        {
            FBprofile theProfile = FBprofile.FBUser(string.Empty, LocaleManager.getLiteral("ME"), string.Empty);
            theProfile.scores[0] = GlobalData.highScore.ToString();
            queueSuperation.Enqueue(theProfile);
        }


        // Enables the score-to-beat logic in Update from the next frame on.
        superationInitialized = true;
    }


    /// <summary>
    /// Prepares the HUD for a new run. It hides the end-of-run and pause views, cancels pending
    /// Invoke calls, rebuilds the power pool, loads or reuses friend scores, and offers the drink
    /// and initial-item buttons.
    /// </summary>
    public override void Reset()
    {
        Debug.Log ("Reset Game UI");
        
        superationInitialized = false;

        finalScore.gameObject.SetActive(false);
        infoTutorial.Reset();


        ResetMultAnimation();


        foreach (UISprite sprite in coins)
        {
            sprite.gameObject.SetActive(false);
        }
        // Cancels every Invoke pending on this behaviour, including the deactivateGoal call queued
        // by resetParts.
        CancelInvoke();

        lowView.SetActive(true);
        powersView.SetActive(true);

        uiPause.gameObject.SetActive(false);
        pauseButGO.SetActive(true);

        uiSwipe.Reset();
        
        // InitPowerGUI deactivates and reinitialises every slot before any button is offered
        // below.
        InitPowerGUI ();
        

        comptadorBitxos = 0;
        labelBitxos.text = "" + comptadorBitxos;
       
        for (int i = 0; i < powers.Count; i++)
        {
            if (!powers[i].gameObject.activeSelf)
                continue;

            powers[i].RemovePower(i);
        }

        if (!init)
        {
            friendSuperation.Initialize();
            init = true;
        }

        // Cached friend scores are used right away. Otherwise the scores are loaded, and the
        // callback runs SetupScoreBeatFriends whether or not the load succeeded, so the fallbacks
        // still apply.
        if (CloudScore.m_FriendScores.Count > 0)
        {
            SetupScoreBeatFriends();
        }
        else
        {
            CloudScore.GetInstance().LoadFriendScores(FacebookCore.GetInstance().GetFriendIDList(),
                                                        0 /* No Level */,
                                                        delegate(bool ok) {

                                                            SetupScoreBeatFriends();
                                                        });
        }


        
        bInitialPlus5Clicked = false;
        bInitialShotClicked = false;
        
        // Hide(0) removes any card left from the previous run immediately.
        friendSuperation.Hide (0);
        
        // Each of these calls takes the first free slot, so the drink, shot and +5 buttons occupy
        // the pool in this order.
        ShowDrink ();
        ShowInitialShot();
        ShowInitialPlus5();
        uiSaveMe.Reset();

        comptadorBitxos = 0;
        hasGivenMBox = false;
        fillBitxos.fillAmount = comptadorBitxos / 50.0f;
        labelBitxos.text = "" + comptadorBitxos;
        
        // Puts the pickup marker back at the start of the bar.
        spriteBitxos.transform.position = fillBitxos.transform.position;
    }
    
    /// <summary>
    /// Adds the drink button when drinks are owned and the game is not in the tutorial. With
    /// showNow true, it is shown even in the tutorial, and a count of zero is raised to one so the
    /// button has a drink to spend.
    /// </summary>
    public void ShowDrink (bool showNow = false)
    {
        if (GlobalData.nSamarretes > 0 || showNow)
        {
            if (showNow && GlobalData.nSamarretes == 0)
                GlobalData.nSamarretes = 1;
            
            if (!showNow && GlobalData.isInTutorial)
                return;

            AddPowerGUI (UIPower.TYPE.DRINK, UIPower.STATUS.WAITING_FOR_PRESS);
        }
    }
    
    public void ShowSwipeGUI(InputManager.INPUT type, bool _tutorial)
    {
        uiSwipe.ShowSwipeGUI (type, _tutorial);
    }
    
    public void RemoveSwipeGUI()
    {
        uiSwipe.RemoveSwipeGUI ();
    }
    
    public void ShowPenaltyView()
    {
    }



    public void HidePenaltyView()
    {
    }
    

    public void UpdateCamisaGUI()
    {
    }

    public void ShowShirtEntrance()
    {
    }

    
    /// <summary>
    /// The multiplier and coin labels need the power controller; without it, only the score label
    /// is refreshed.
    /// </summary>
    public void UpdateLabels()
    {
        labelScore.text = LocaleManager.formatNumber(GlobalData.score);
        if (Game.Instance == null || Game.Instance.playerController == null || Game.Instance.playerController.powerController == null || Game.Instance.playerController.powerController.Powers == null)
        {
            return;
        }
        // While the x2 score power is active the multiplier number is drawn in orange using NGUI
        // colour markup.
        if (Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_X2SCORE)].IsActive)
            labelMult.text = "X[FF4400]" + GlobalData.scoreMult.ToString();
        else
            labelMult.text = "X" + GlobalData.scoreMult.ToString();

        int powerCoins = 0;

        if (Game.Instance != null && Game.Instance.playerController != null && Game.Instance.playerController.powerController != null && Game.Instance.playerController.powerController.Powers != null)
        {
            powerCoins = Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_X2COINS)].IsActive ? 1 : 0;
        }
 
        // For example, x2 coins active (1) with doubleCoinsMult 2 gives (1 + 1) * 2 = 4 and shows
        // X4. With no x2 coins and doubleCoinsMult 1, the result is 1 and the badge is hidden.
        int finalMult = ( 1 + powerCoins) * GlobalData.doubleCoinsMult;

        if (finalMult == 1)
        {
            labelDoubleCoins.gameObject.SetActive(false);
        }
        else
        {
            labelDoubleCoins.gameObject.SetActive(true);
            labelDoubleCoins.text = "X" + finalMult.ToString();
        }

        labelCoins.text = LocaleManager.formatNumber(GlobalData.coins);
    }

    public void ShowGoal()
    {
    }
    
    /// <summary>
    /// Spends one stored +5 item at most once per run, since Reset clears the flag. The count is
    /// decremented and saved before the multiplier changes; for example, a baseMult of 1 becomes a
    /// scoreMult of 6.
    /// </summary>
    public void ButtonPlus5Multiplier()
    {
        if (GlobalData.nInitialPlus5 == 0)
            return;

        if (bInitialPlus5Clicked)
            return;

        bInitialPlus5Clicked = true;

        GlobalData.nInitialPlus5 --;
        GlobalData.SaveInitialItems();
        
        GlobalData.offsetMult = 5;
        GlobalData.scoreMult = GlobalData.baseMult + GlobalData.offsetMult;
        
        MissionControl.UpdateMission(MissionControl.MISSION_TYPE.USE_PLUS5MULT, 1);
        
        RemovePowerGUI(UIPower.TYPE.INITIAL_PLUS_FIVE, UIPower.STATUS.WAITING_FOR_PRESS);

        mobileIntegration.trackEvent("InGame Acciones", "Objetos", "Acciones-Objetos-5PuntosExtra", 0);
    }
    
    /// <summary>
    /// Spends one stored initial shot at most once per run and activates the P_HIGHARROW power. It
    /// also withdraws a waiting +5 button and switches the shot button to its
    /// waiting-to-become-active state instead of removing it.
    /// </summary>
    public void ButtonInitialPowerShoot()
    {
        if (GlobalData.nInitialShoot == 0)
            return;

        if (bInitialShotClicked)
            return;

        bInitialShotClicked = true;

        GlobalData.nInitialShoot --;
        GlobalData.SaveInitialItems();
        GlobalData.powerShootNormal = false;

        Game.Instance.playerController.powerController.ActivatePower(EPowerType.P_HIGHARROW);
        
        MissionControl.UpdateMission(MissionControl.MISSION_TYPE.USE_INITIALSHOOT, 1);
        
        RemovePowerGUI(UIPower.TYPE.INITIAL_PLUS_FIVE, UIPower.STATUS.WAITING_FOR_PRESS);
        
        ConvertPower (UIPower.TYPE.INITIAL_SHOT, UIPower.TYPE.INITIAL_SHOT, UIPower.STATUS.WAITING_TO_BECOME_ACTIVE);

    }
    
    public void ButtonPause()
    {
        if (!visible || GlobalData.instance.isPaused())
            return;

        mobileIntegration.trackEvent("InGame Acciones", "Pause", "Acciones-Pause-Entrar", 0);

        GlobalData.instance.Pause();
    }
    
    /// <summary>
    /// Hides the ad banner before asking GlobalData to resume.
    /// </summary>
    public void ButtonResume()
    {
        AdsManager.hideBanner();
        GlobalData.instance.Resum ();
    }
    
    public void PauseGUI()
    {
        uiPause.gameObject.SetActive(true);
        uiPause.Reset ();
    }
    
    /// <summary>
    /// Restores the HUD views. If a drink update arrived while no drink slot could be refreshed, it
    /// also shows the drink button now.
    /// </summary>
    public void ResumGUI()
    {
        pauseButGO.SetActive(true);

        uiPause.gameObject.SetActive(false);
        lowView.SetActive(true);
        powersView.SetActive(true);

        if (showDrinkWhenResum)
        {
            showDrinkWhenResum = false;
            ShowDrink (true);
        }
    }
    
    /// <summary>
    /// Requests purchase of the second product in the InAppCore list.
    /// </summary>
    public void ButtonBuyCupsGK()
    {
        ProductData[] prods = InAppCore.getProductList();
        InAppCore.RequestPurchase(prods[1].name_id);
    }
    
    public void ButtonUseTShirt()
    {
        // Refused while the P_POTION power is active or recharging, or when no drinks remain.
        // Otherwise one drink is spent and saved, the power is activated, and the drink button is
        // switched to ACTIVE.
        if (Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_POTION)].IsActive || 
            ((DrinkPowerState) Game.Instance.playerController.powerController.Powers[PowerStateController.GetIndex(EPowerType.P_POTION)]).recharging 
            || GlobalData.nSamarretes <= 0)
            return;

        GlobalData.nSamarretes --;
        GlobalData.SaveSamarretesData();
        GlobalData.nSamarretes = Mathf.Clamp(GlobalData.nSamarretes, 0, int.MaxValue);
        
        Game.Instance.playerController.powerController.ActivatePower(EPowerType.P_POTION);
        
        MissionControl.UpdateMission(MissionControl.MISSION_TYPE.USE_TSHIRT, 1);
        
        InputManager.AddToList (InputManager.INPUT.TAP_SHIRT, .1f);
        
        ConvertPower(UIPower.TYPE.DRINK, UIPower.TYPE.DRINK, UIPower.STATUS.ACTIVE);

        AudioManager.instance.PlayOnce("Camiseta_activar", 1f);

        mobileIntegration.trackEvent("InGame Acciones", "Objetos", "Acciones-Objetos-EnergyDrink", 0);
    }
    
    public void ShowSaveMe()
    {
        uiSaveMe.ShowAndStartTimer();
    }
    
    static public UITable GetTablePower()
    {
        return staticTablePower;
    }

    /// <summary>
    /// Removes only the first active slot that matches both type and status.
    /// </summary>
    public void RemovePowerGUI(UIPower.TYPE p, UIPower.STATUS status)
    {
        for (int i = 0; i < powers.Count; i++)
        {
            if (!powers[i].gameObject.activeSelf)
                continue;

            if (powers[i].getPower() == p && powers[i].GetState() == status)
            {
                powers[i].RemovePower(i);
                break;
            }
        }
    }

    /// <summary>
    /// Restores the stored duration of a timed power; types not listed are left unchanged.
    /// </summary>
    public void resetTimingPower(UIPower.TYPE p)
    {
        switch (p)
        {
            case UIPower.TYPE.PW_2X_COINS:
                GlobalData.timeTimesTwoCoin = GlobalData.GetPowerDuration(GlobalData.POWER_2XCOIN);
                break;
            case UIPower.TYPE.PW_2X_SCORE:
                GlobalData.timeTimesTwoScore = GlobalData.GetPowerDuration(GlobalData.POWER_2XSCORE);
                break;
            case UIPower.TYPE.PW_JUMP:
                GlobalData.timeJump = GlobalData.GetPowerDuration(GlobalData.POWER_JUMP);

                break;
            case UIPower.TYPE.PW_MAGNET:
                GlobalData.timeMagnet = GlobalData.GetPowerDuration(GlobalData.POWER_MAG);
                break;
            case UIPower.TYPE.PW_SHOOT:
                GlobalData.timePowerShoot = GlobalData.GetPowerDuration(GlobalData.POWER_SHOOT);
                break;
        }
    }

    /// <summary>
    /// Retypes only the first active slot of type from; later slots of the same type are untouched.
    /// </summary>
    public void ConvertPower(UIPower.TYPE from, UIPower.TYPE to, UIPower.STATUS toStatus)
    {
        for (int i = 0; i < powers.Count; i++)
        {
            if (!powers[i].gameObject.activeSelf)
                continue;

            if (powers[i].getPower() == from)
            {
                powers[i].setPower(to, toStatus);
                break;
            }
        }
    }
    
    public void RemoveAllGUIPowers()
    {
        for (int i = 0; i < powers.Count; i++)
        {
            if (!powers[i].gameObject.activeSelf)
                continue;

            powers[i].RemovePower(i);
        }
    }
    /// <summary>
    /// Re-applies the current status of the first active slot of type p that is neither available
    /// nor animating. When none matches and p is DRINK, showing the drink button is deferred to
    /// ResumGUI.
    /// </summary>
    public void UpdatePowerGUI(UIPower.TYPE p) 
    {
        for (int i = 0; i < powers.Count; i++)
        {
            if (!powers[i].gameObject.activeSelf || powers[i].getPower() == UIPower.TYPE.NONE)
                continue;

            if (powers[i].getPower() == p && !powers[i].isAvailable && !powers[i].isAnimating())
            {
                powers[i].SetStatus(powers[i].GetState());
                return;
            }
        }
        if (p == UIPower.TYPE.DRINK)
            showDrinkWhenResum = true;

    }
    
    /// <summary>
    /// Reuses the first active slot of type p that is neither available nor animating. Otherwise it
    /// enables the first inactive slot and repositions instantly. If every slot is active, nothing
    /// is added, although the table is still repositioned.
    /// </summary>
    public void AddPowerGUI(UIPower.TYPE p, UIPower.STATUS status)
    {
        for (int i = 0; i < powers.Count; i++)
        {
            if (!powers[i].gameObject.activeSelf || powers[i].getPower() == UIPower.TYPE.NONE)
                continue;

            if (powers[i].getPower() == p && !powers[i].isAvailable && !powers[i].isAnimating())
            {
                powers[i].EnablePower(p, status, i);
                return;
            }
        }

        

        for (int i = 0; i < powers.Count; i++)
        {
            if (!powers[i].gameObject.activeSelf)
            {
                powers[i].EnablePower(p, status, i);
                break;
            }
        }
        RepositionTable(0);
    }
    
    public void RemoveSaveMeWindow()
    {
        uiSaveMe.Reset();
    }
    
    /// <summary>
    /// Records the table's starting position, then reinitialises every slot, marks it available and
    /// deactivates it, leaving no active slot before RepositionTable(0).
    /// </summary>
    private void InitPowerGUI()
    {
        initialTablePos = tablepower.transform.localPosition;

        for (int j = 0; j < powers.Count; j++)
        {

            UIPower p = powers[j];
            p.Init ();
            powersAvailability[j] = 1;
            p.gameObject.SetActive(false);
        }
        RepositionTable(0);
    }



    /// <summary>
    /// Finds the UIPower on the parent of the collider last hit by the UI camera and routes the tap
    /// by its type. Other types, and hits without a UIPower, are ignored.
    /// </summary>
    public void PowerButtonClicked()
    {
        if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.transform && 
            UICamera.lastHit.collider.transform.parent != null)
        {
            UIPower power = UICamera.lastHit.collider.transform.parent.gameObject.GetComponent<UIPower>();

            if (power == null)
                return;

            switch (power.getPower())
            {
                case UIPower.TYPE.INITIAL_PLUS_FIVE:
                    ButtonPlus5Multiplier();
                    break;
                case UIPower.TYPE.INITIAL_SHOT:
                    ButtonInitialPowerShoot();
                    break;
                case UIPower.TYPE.DRINK:
                    ButtonUseTShirt();
                    break;
            }
        }
    }
    
    public void PlayCoinsAnimation(int numCoins, Vector3 startWorldPos)
    {
    }
    
    /// <summary>
    /// Handler for a coin tween's onFinished: UITweener.current is the tween that just finished,
    /// and its object is hidden.
    /// </summary>
    public void OnFinishCoinTween()
    {
        UITweener tw = UITweener.current;
        tw.gameObject.SetActive(false);
    }
}
