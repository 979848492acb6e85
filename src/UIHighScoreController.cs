/*
 * Runs the end-of-run high-score panel. Reset writes the run's score and coins, and Update spins
 * the flare and moves to the stats screen on a tap. The share button posts a Facebook feed story;
 * when that post succeeds, coins are awarded and the stats screen opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHighScoreController : UIPanelGeneric
{
    public UILabel      labelScore;
    public UILabel      labelCoinsRun;
        
    public UISprite spriteFlare;

    private float animSpeed;


    public override void Reset()
    {
        labelScore.text = LocaleManager.formatNumber(GlobalData.score);
        labelCoinsRun.text = LocaleManager.formatNumber(GlobalData.coins);
    }
    
    void Update()
    {
        // Does nothing unless the UI is in the HIGH_SCORE state, so taps meant for other screens
        // are not read here.
        if (GlobalData.ui.getState() != UI.STATE.HIGH_SCORE)
        {
            return;
        }
        
        // Spins the flare at 70 degrees per second.
        spriteFlare.transform.Rotate(0, 0, 70.0f * Time.deltaTime, Space.Self);

        InputManager.INPUT input = InputManager.getInputNoList();
        if (input == InputManager.INPUT.TAP)
        {
            UIStatsController.fromGame = true;

            GlobalData.ui.SetState(UI.STATE.STATS, 0.0f);
        }

        // Rises by 0.1 per second and is capped at 1, so it reaches 1 after ten seconds.
        animSpeed += 0.1f * Time.deltaTime;
        animSpeed = Mathf.Clamp(animSpeed, 0.0f, 1.0f);
    }

    /// <summary>
    /// Shares directly when logged in. Otherwise it logs in asking for user_friends and, only on
    /// success, submits the high score before sharing. A failed or refused login does nothing.
    /// </summary>
    public void ButtonShareClicked()
    {
        if (FacebookCore.GetInstance().isLoggedIn())
        {
            MakeFeed();
        }
        else
        {
            FacebookCore.GetInstance().Login("user_friends", delegate(bool result) {

                if (result)
                {
                    CloudScore.GetInstance().SendScore(GlobalData.highScore);
                    MakeFeed();
                }
            });
        }
    }


    private void MakeFeed()
    {
        // The link carries the app id and the player's id, or guest when not logged in. The
        // description is the localized score text, with n replaced by the score label's text.
        FB.Feed(
            toId : string.Empty,
            link : "http://apps.facebook.com/" + FacebookCore.instance.AppID + "/?challenge_brag=" +
                                                              (FacebookCore.instance.isLoggedIn() ? FacebookCore.instance.me.id : "guest"),
            linkName : LocaleManager.getLiteral("check_this_game"),
            linkCaption: "Striker Soccer Runner",
            linkDescription: LocaleManager.getLiteral("i_scored_n_points", "n", labelScore.text),
            picture: "https://fbcdn-photos-h-a.akamaihd.net/hphotos-ak-xpf1/t39.2081-0/p128x128/10333101_797673660266906_224554830_n.png",
            mediaSource : string.Empty,
            actionName : string.Empty,
            actionLink : string.Empty,
            reference : string.Empty,
            properties : null,
            callback: OnFeedDelegate
        );
    }
    

    
    
    /// <summary>
    /// Awards 100 coins and opens the stats screen only when the response parses, has no cancelled
    /// key and carries an id. Errors, unparseable text and cancelled dialogs are ignored.
    /// </summary>
    private void OnFeedDelegate(FBResult result)
    {
        if (result.Error != null)
        {
            return;
        }
        
        bool success = false;
        Dictionary<string, object> jsonResult = (Dictionary<string, object>)fastJSON.JsonParser.JsonDecode(result.Text, ref success);
        
        if (success)
        {
            if (!jsonResult.ContainsKey("cancelled"))
            {
                if (jsonResult.ContainsKey("id"))
                {
                    GlobalData.AwardCoins(100);

                    UIStatsController.fromGame = true;
                    GlobalData.ui.SetState(UI.STATE.STATS, 0.0f);
                }
            }
        }
    }
}
