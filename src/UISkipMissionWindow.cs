/*
 * Fills the skip-mission window with the player's coin and cup totals and the skip cost for the
 * current mission level, and hides the window on close.
 */
using UnityEngine;

public class UISkipMissionWindow : MonoBehaviour {

    public UILabel labelPlayerCoins = null;
    public UILabel labelPlayerCups = null;
    public UILabel labelButtonCost = null;


    public void Reset() {
        // Totals above 99,999,999 show the limit with a leading "+".
        int limit = 99999999;

        if (GlobalData.totalCoins > limit)
            this.labelPlayerCoins.text = "+" + LocaleManager.formatNumber(limit);
        else
            this.labelPlayerCoins.text = LocaleManager.formatNumber(GlobalData.totalCoins);

        if (GlobalData.totalCups > limit)
            this.labelPlayerCups.text = "+" + LocaleManager.formatNumber(limit);
        else
            this.labelPlayerCups.text = LocaleManager.formatNumber(GlobalData.totalCups);

        this.labelButtonCost.text = LocaleManager.formatNumber(GlobalData.GetSkipCost(MissionControl.missionLevel));
    }

    public void ButtonSkipClose() {
        this.gameObject.SetActive(false);
    }

}
