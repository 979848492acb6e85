/*
 * Confirmation dialog for spending cups on either a coin pack or a timed double-coins boost. Fill
 * must be called before the buttons are used: it writes the localized description and the cup cost
 * taken from ItemCosts.costs, and it stores the coin count and item that both handlers read.
 * ButtonConfirm calls GlobalData.BuyWithCups. Only when that succeeds does it award coins or the
 * boost, show a popup, refresh the store's coin and cup labels and log the spend. ButtonClose logs
 * the abandoned purchase. Both handlers deactivate the dialog, and confirm saves the cloud state
 * whether or not the purchase went through.
 */
using UnityEngine;

public class UIConfirmationCoinsPurchase : MonoBehaviour {

    public UILabel labelDescription;
    public UILabel labelCostButton;

    /// <summary>
    /// Coin amount passed to Fill, or -1 until Fill runs. It is used for the award, the popup text
    /// and the event labels.
    /// </summary>
    private int coins = -1;
    /// <summary>
    /// Item remembered from Fill so both buttons know which purchase is pending.
    /// </summary>
    private ItemCosts.ITEM item;

    /// <summary>
    /// numberCoins only appears in the text for COINS1 to COINS5. For an item outside both groups
    /// the description label keeps its previous text, but the cost label is still rewritten.
    /// </summary>
    public void Fill(int numberCoins, ItemCosts.ITEM cost)
    {
        if (cost == ItemCosts.ITEM.COINS1 || cost == ItemCosts.ITEM.COINS2 || cost == ItemCosts.ITEM.COINS3 || cost == ItemCosts.ITEM.COINS4 || cost == ItemCosts.ITEM.COINS5){
            labelDescription.text = LocaleManager.getLiteral("store_coin_confirm", "n",LocaleManager.formatNumber(numberCoins));
        }
        else if (cost == ItemCosts.ITEM.DOUBLE_COINS_1 || cost == ItemCosts.ITEM.DOUBLE_COINS_2 || cost == ItemCosts.ITEM.DOUBLE_COINS_3 || cost == ItemCosts.ITEM.DOUBLE_COINS_4) { 
            // The durations shown (10 and 30 minutes, 1 and 2 hours) match the 10, 30, 60 and 120
            // minutes that the buttons use for tracking and awarding.
            if (cost == ItemCosts.ITEM.DOUBLE_COINS_1)
                labelDescription.text = LocaleManager.getLiteral("store_doublecoin_confirm", "n",LocaleManager.formatNumber(10)) + " " + LocaleManager.getLiteral("minutes");
            else if (cost == ItemCosts.ITEM.DOUBLE_COINS_2)
                labelDescription.text = LocaleManager.getLiteral("store_doublecoin_confirm", "n",LocaleManager.formatNumber(30)) + " " + LocaleManager.getLiteral("minutes");
            else if (cost == ItemCosts.ITEM.DOUBLE_COINS_3)
                labelDescription.text = LocaleManager.getLiteral("store_doublecoin_confirm", "n",LocaleManager.formatNumber(1)) + " " + LocaleManager.getLiteral("hour_singular");
            else if (cost == ItemCosts.ITEM.DOUBLE_COINS_4)
                labelDescription.text = LocaleManager.getLiteral("store_doublecoin_confirm", "n",LocaleManager.formatNumber(2)) + " " + LocaleManager.getLiteral("hour_plural");
        }
        labelCostButton.text = LocaleManager.formatNumber(ItemCosts.costs[cost]);
        coins = numberCoins;
        item = cost;
    }
    public void ButtonClose()
    {
        if (item == ItemCosts.ITEM.COINS1 || item == ItemCosts.ITEM.COINS2 || item == ItemCosts.ITEM.COINS3 || item == ItemCosts.ITEM.COINS4 || item == ItemCosts.ITEM.COINS5)
        {
            mobileIntegration.trackEvent("Trofeos Recibidos", "Compras No Completadas", "TrofeosRecibidos-NoCompletadas-Shop-Coins-" + coins.ToString(), 0);
        }
        else if (item == ItemCosts.ITEM.DOUBLE_COINS_1 || item == ItemCosts.ITEM.DOUBLE_COINS_2 || item == ItemCosts.ITEM.DOUBLE_COINS_3 || item == ItemCosts.ITEM.DOUBLE_COINS_4)
        {
            // Maps the boost tier to minutes for the event label. Anything not matched earlier in
            // this branch, which here means DOUBLE_COINS_4, falls through to 120.
            int minutes = -1;
            if (item == ItemCosts.ITEM.DOUBLE_COINS_1)
                minutes = 10;
            else if (item == ItemCosts.ITEM.DOUBLE_COINS_2)
                minutes = 30;
            else if (item == ItemCosts.ITEM.DOUBLE_COINS_3)
                minutes = 60;
            else
                minutes = 120;

            mobileIntegration.trackEvent("Trofeos Recibidos", "Compras No Completadas", "TrofeosRecibidos-NoCompletadas-Shop-MultiplicadorCoins-" + minutes.ToString(), 0);
        }
        gameObject.SetActive(false);
    }

    public void ButtonConfirm()
    {
        // On a false result nothing is awarded or logged, but the save and the close below still
        // run.
        if (GlobalData.BuyWithCups(item))
        {
            if (item == ItemCosts.ITEM.COINS1 || item == ItemCosts.ITEM.COINS2 || item == ItemCosts.ITEM.COINS3 || item == ItemCosts.ITEM.COINS4 || item == ItemCosts.ITEM.COINS5)
            {
                GlobalData.AwardCoins(coins);
                GlobalData.ui.uiComon.ShowCustomPopUp(LocaleManager.getLiteral("popup_coin_purchase", "n", coins.ToString()));
                GlobalData.ui.uiStore.UpdateCoinsCupsLabels();

                // The spend event's value is the item's cup cost. The second event records the
                // number of coins received.
                mobileIntegration.trackEvent("Trofeos Gastados", "Shop", "TrofeosGastados-Shop-Comprar-Coins-" + coins.ToString(), ItemCosts.costs[item]);
                mobileIntegration.trackEvent("Coins Recibidas", "Shop", "Shop-Recibir-CompraCoins-" + coins.ToString(), coins);
            }
            else if (item == ItemCosts.ITEM.DOUBLE_COINS_1 || item == ItemCosts.ITEM.DOUBLE_COINS_2 || item == ItemCosts.ITEM.DOUBLE_COINS_3 || item == ItemCosts.ITEM.DOUBLE_COINS_4)
            {
                int minutes = -1;
                if (item == ItemCosts.ITEM.DOUBLE_COINS_1)
                    minutes = 10;
                else if (item == ItemCosts.ITEM.DOUBLE_COINS_2)
                    minutes = 30;
                else if (item == ItemCosts.ITEM.DOUBLE_COINS_3)
                    minutes = 60;
                else
                    minutes = 120;
                // Receives the boost length in minutes; for example, DOUBLE_COINS_3 gives 60.
                GlobalData.AwardDoubleCoins(minutes);
                GlobalData.ui.uiComon.ShowCustomPopUp(LocaleManager.getLiteral("popup_doublecoins_purchase"));
                GlobalData.ui.uiStore.UpdateCoinsCupsLabels();

                mobileIntegration.trackEvent("Trofeos Gastados", "Shop", "TrofeosGastados-Shop-Multiplicador-Coins-" + minutes.ToString(), ItemCosts.costs[item]);
            }
        }
        Keys.SaveCloudState();
        gameObject.SetActive(false);
    }
}
