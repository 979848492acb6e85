/*
 * End-of-run score window. Reset fills it in: it adds a bonus of bitxos × baseMult ×
 * pointsPerEnemy to GlobalData.score, then shows either the best Facebook friend score the new
 * total beats or the player's own high score. It also sets the share button to ready or to a
 * cooldown countdown, plays the high-score badge when the score beats the record, and starts a
 * coroutine that counts the bitxos up while raising the shown score from its pre-bonus value. The
 * buttons then return to the main menu with an ad check, restart the run in place, or post a
 * Facebook feed story. The feed callback grants a golden ball and restarts the cooldown.
 * lastTimeShare is shared by Reset, UpdateTimer and that callback.
 */
using UnityEngine;
using System;
using System.Collections;
using Facebook;

public class UIFinalScore : MonoBehaviour
{
    //PROPIETATS
    public UISprite spriteWindow;
    public UILabel labelScore;
    public UILabel labelCoins;
    public GameObject bg1;
    public GameObject bg2;
    public UIButton shareButton;
    public UILabel labelButton;
    public UITexture texFace;
    public UILabel labelBeatName;
    public UILabel labelBeatScore;
    public UISprite bitxosFinalEffect;
    public UILabel labelBitxos;
    public UILabel labelbg1Title;
    public UISprite spriteCoins;
    public GameObject bgHighScore;
    public UILabel labeltitle;

    private float fButtonShareOptimalPos = -141.0f;
    private float fButtonShareNoBeatPos = -35.0f;
    private int iWindowHeighOptimalHeight = 414;
    /// <summary>
    /// Window height used when there is no Facebook login, since the share button and friend
    /// comparison are left out.
    /// </summary>
    private int iWindowHeighOptimalNoLoginPos = 307;
    /// <summary>
    /// Score before the bitxo bonus. The coroutine raises it one bitxo at a time for display.
    /// </summary>
    private int tempScore;
    private int numberBitxus;
    /// <summary>
    /// Passed by ref to CanShare, which can replace the Today value that Reset assigns just before
    /// the call.
    /// </summary>
    private DateTime lastTimeShare ;
    /// <summary>
    /// Cycles through 0, 1 and 2 across exits from long runs, giving one video ad followed by two
    /// interstitials.
    /// </summary>
    private int countVideo = 0;

    public void Reset()
    {
        // Stops any countdown left from an earlier showing before the share state is worked out
        // again.
        CancelInvoke("UpdateTimer");
        numberBitxus = GlobalData.ui.uiGame.comptadorBitxos;
        this.labelBitxos.text = "" + numberBitxus;
        bg1.SetActive(true);
        bg2.SetActive(true);
        tempScore = GlobalData.score;
        // Worked example: 12 bitxos with baseMult 2 and pointsPerEnemy 10 add 240. The cast
        // truncates only after all three values are multiplied.
        GlobalData.score += (int)(numberBitxus * GlobalData.baseMult * GlobalData.instance.pointsPerEnemy);
        if (FacebookCore.instance != null && FacebookCore.instance.isLoggedIn()){ 
            shareButton.gameObject.SetActive(true);
            lastTimeShare = DateTime.Today;
            if (GlobalData.CanShare(ref lastTimeShare))
            {
                SetShareButton(true);
            }
            else
                SetShareButton(false);
            spriteWindow.height = iWindowHeighOptimalHeight;
            shareButton.transform.localPosition = new Vector3(shareButton.transform.localPosition.x, fButtonShareOptimalPos, shareButton.transform.localPosition.z);

            // Picks the friend with the highest score that is still below the new total. Only
            // positive scores count, because maxBeatenScore starts at 0. For example, friends at
            // 500, 900 and 1500 against a total of 1000 select the friend at 900.
            int indexMaxBeat = -1;
            int maxBeatenScore = 0;
            bool alreadyFoundSomeone = false;
            for (int i = 0; i < CloudScore.m_FriendScores.Count; ++i)
            {
                FBprofile profile = CloudScore.m_FriendScores[i];
                if (profile.scores.ContainsKey(0))
                {
                    // Int32.Parse throws a FormatException if a stored score is not an integer
                    // string.
                    int resultscore = Int32.Parse(profile.scores[0]);
                    if (GlobalData.score > resultscore && resultscore > maxBeatenScore)
                    {
                        alreadyFoundSomeone = true;
                        maxBeatenScore = resultscore;
                        indexMaxBeat = i;
                    }
                }
            }

            if (!alreadyFoundSomeone)
            {
                labelbg1Title.text = LocaleManager.getLiteral("your_highscore");
                texFace.mainTexture = FacebookCore.instance.me.photo;
                // The label shows the first word followed by the initial of the second, so "Ana
                // Maria" is displayed as "AnaM.".
                string[] separators = FacebookCore.instance.me.name.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (separators != null && separators.Length > 0 && separators[0] != null)
                {
                    labelBeatName.text = separators[0];
                }
                if (separators.Length > 1 && separators[1] != null)
                {
                    labelBeatName.text += separators[1].Substring(0, 1) + ".";
                }
                // Shows whichever is greater, the new total or the stored high score.
                labelBeatScore.text = LocaleManager.formatNumber(GlobalData.score > GlobalData.highScore ? GlobalData.score : GlobalData.highScore);
            }
            else
            {
                labelbg1Title.text = LocaleManager.getLiteral("final_score_you_have_beaten");
                FBprofile maxProfile = CloudScore.m_FriendScores[indexMaxBeat];
                if (maxProfile != null)
                {
                    // The friend's picture loads asynchronously, so the face can appear after the
                    // labels have been set.
                    SocialUtil.GetInstance().FetchImageFromURLAsync(maxProfile.picture, (Texture2D theTexture, string data) =>
                    {
                        texFace.mainTexture = theTexture;
                        texFace.Update();
                    }, "");
                    string[] separators = maxProfile.name.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (separators != null && separators.Length > 0 && separators[0] != null)
                    {
                        labelBeatName.text = separators[0];
                    }
                    if (separators.Length > 1 && separators[1] != null)
                    {
                        labelBeatName.text += separators[1].Substring(0, 1) + ".";
                    }
                    if (maxProfile.scores.ContainsKey(0))
                    {
                        labelBeatScore.text = LocaleManager.formatNumber(Int32.Parse(maxProfile.scores[0]));
                    }
                }
            }


        }
        else
        {
            //No login
            bg1.SetActive(true);
            bg2.SetActive(true);
            shareButton.gameObject.SetActive(false);
            spriteWindow.height = iWindowHeighOptimalNoLoginPos;
            labelbg1Title.text = LocaleManager.getLiteral("your_highscore");
            texFace.mainTexture = null;
            labelBeatName.text = LocaleManager.getLiteral("you");
            labelBeatScore.text = LocaleManager.formatNumber(GlobalData.score > GlobalData.highScore ? GlobalData.score : GlobalData.highScore);
        }
        // When the score beats the record, this hides the title, enlarges the score label and
        // replays the badge's scale and alpha tweens from the start.
        if (GlobalData.score > GlobalData.highScore)
        {
            labeltitle.enabled = false;
            labelScore.height = 83;
            bgHighScore.SetActive(true);
            bgHighScore.gameObject.GetComponent<TweenScale>().ResetToBeginning();
            bgHighScore.gameObject.GetComponent<TweenScale>().Play();
            bgHighScore.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            bgHighScore.gameObject.GetComponent<TweenAlpha>().Play();
        }
        else
        {
            bgHighScore.SetActive(false);
            labeltitle.enabled = true;
            labelScore.height = 56;
        }
        // The label starts at the pre-bonus score, and updateBitxusCounter raises it.
        labelScore.text = LocaleManager.formatNumber(tempScore);
        labelCoins.text = LocaleManager.formatNumber(GlobalData.coins);
        spriteWindow.Update();
        spriteCoins.Update();
        spriteCoins.UpdateAnchors();
        StartCoroutine("updateBitxusCounter");
    }

    /// <summary>
    /// Each bitxo replays the flying effect, increments the counter label and adds one bitxo's
    /// points to the shown score. The waits add up to about 0.07 s plus one frame per bitxo, so 20
    /// bitxos take roughly 1.4 s.
    /// </summary>
    IEnumerator updateBitxusCounter()
    {
        int currentBitxu = 0;
        for (int i = 0; i < numberBitxus; i++)
        {
            bitxosFinalEffect.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
            bitxosFinalEffect.gameObject.GetComponent<TweenScale>().ResetToBeginning();
            bitxosFinalEffect.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            bitxosFinalEffect.gameObject.GetComponent<TweenPosition>().PlayForward();
            bitxosFinalEffect.gameObject.GetComponent<TweenScale>().PlayForward();
            bitxosFinalEffect.gameObject.GetComponent<TweenAlpha>().PlayForward();
            yield return new WaitForSeconds(0.05f);
            currentBitxu++;
            this.labelBitxos.text = "" + currentBitxu;
            tempScore += (int)(GlobalData.instance.pointsPerEnemy * GlobalData.baseMult);
            labelScore.text = LocaleManager.formatNumber(tempScore);
            labelScore.Update();
            yield return new WaitForSeconds(0.02f);
            yield return null;
        }
    }


    //CALLBACKS
    public void ButtonExitToMenu()
    {
        GlobalData.CheckHighScoreRunEnd();
        Game.Instance.worldGenerator.ReleaseAll();
        Biomes.reset();

        // A run longer than 20 s, or more than 20 s since the last interstitial, gets an
        // interstitial. That also requires 90 s since app start, the install-age check and a run
        // shorter than 180 s. Runs longer than 180 s instead follow the countVideo cycle.
        if ((AdsManager.GameDurationIsGreaterThan(20.0f) || AdsManager.HasPassedMoreThanSinceLastIntersitital(20.0f)) && (AdsManager.HasPassedMoreTimeSinceAppStart(90.0f) && AdsManager.HasPassedMoreTimeSinceInstall(10) && AdsManager.GameDurationIsLessThan(180.0f)))
        {
            AdsManager.showInterstitial(0);
        }
        else if (AdsManager.GameDurationIsGreaterThan(180.0f) && AdsManager.HasPassedMoreTimeSinceInstall(10))
        {
            if (countVideo == 0)
            {
                AdVideoManager.ShowInterstitialVideo();
            }
            else if (countVideo == 1 || countVideo == 2)
            {
                AdsManager.showInterstitial(0);
            }
            countVideo++;
            if (countVideo == 3)
                countVideo = 0;
        }

        // With no golden balls left, the stats screen is marked as reached from a game.
        if (GlobalData.goldenBalls > 0)
            GlobalData.pantallaActual = UI.STATE.MYSTERY;
        else
            UIStatsController.fromGame = true;        
      
        // Screen marker that UI.Start reads in the reloaded menu scene: MYSTERY when golden balls
        // remain, otherwise STATS.
        if (GlobalData.goldenBalls > 0)
            GlobalData.pantallaActual = UI.STATE.MYSTERY;
        else
       	    GlobalData.pantallaActual = UI.STATE.STATS;

        GlobalData.activateSplash();
        Application.LoadLevel("mainmenu");
    }

    /// <summary>
    /// Restarts without leaving the scene. It resets the global run data, switches the UI and the
    /// screen marker to GAME, resets the game panel and has the world generator retry.
    /// </summary>
    public void ButtonContinue()
    {
        AdsManager.hideBanner();
        GlobalData.CheckHighScoreRunEnd();
        GlobalData.init();
        GlobalData.ui.SetState(UI.STATE.GAME);
        GlobalData.pantallaActual = UI.STATE.GAME;
        GlobalData.ui.uiGame.Reset();
        Game.Instance.worldGenerator.Retry();
    }

    public void ButtonShareClicekd()
    {
        // The link passes the player's Facebook id, or "guest" when not logged in, as
        // challenge_brag. The description uses the score label's current text.
        FB.Feed(
            toId: "",
            link: "http://apps.facebook.com/" + FacebookCore.instance.AppID + "/?challenge_brag=" + (FacebookCore.instance.isLoggedIn() ? FacebookCore.instance.me.id : "guest"),
            linkName: LocaleManager.getLiteral("check_this_game"),
            linkCaption: "Karma Run",
            linkDescription: LocaleManager.getLiteral("i_scored_n_points", "n", labelScore.text),
            picture: "https://images.example/game-icon.png",
            callback: OnFeedDelegate
        );

        mobileIntegration.trackEvent("Social", "Compartir", "Social-Compartir-PopUp", 10000);
    }

    /// <summary>
    /// When inactive, UpdateTimer writes the remaining time at once and then every second. When
    /// active, the button shows the share text instead.
    /// </summary>
    private void SetShareButton(bool active)
    {
        CancelInvoke("UpdateTimer");
        if (!active)
        {
            UpdateTimer();
            InvokeRepeating("UpdateTimer", 1f, 1f);
        }
        else
        {
            labelButton.text = LocaleManager.getLiteral("share_and_get");
        }

        shareButton.isEnabled = active;
    }

    private void UpdateTimer()
    {
        TimeSpan timeDiff = DateTime.Now - lastTimeShare;
        // For example, a 3600 s delay with 600 s elapsed leaves 3000 s, shown as 00:50:00. Once
        // the value goes negative the button is enabled again, and SetShareButton cancels the
        // repeating call.
        int totalInt = GlobalData.iSecondsShareDelay - Mathf.FloorToInt((float)timeDiff.TotalSeconds);
        if (totalInt < 0){
            SetShareButton(true);
            return;
        }
        int hours = totalInt / 3600;
        int minutes = (totalInt % 3600) / 60;
        int seconds = (totalInt % 3600) % 60;

        labelButton.text = hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
    }

    /// <summary>
    /// Grants one golden ball, records the share time both globally and locally, and restarts the
    /// countdown from now.
    /// </summary>
    private void OnFeedDelegate(FBResult result)
    {
        mobileIntegration.trackEvent("Coins Recibidas", "Social Compartir", "Compartir-PopUpScore-SurpriseBall", 1000); 
        GlobalData.goldenBalls += 1;
        GlobalData.SetSharetime();
        lastTimeShare = DateTime.Now;
        SetShareButton(false);
    }
}
