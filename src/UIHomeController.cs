using UnityEngine;

/// <summary>
/// Home screen: the coin, cup and high score counters, and the buttons that start a run, open the
/// store or the stats, and buy or choose the character the picker shows.
/// </summary>
public class UIHomeController : UIPanelGeneric {

	public UILabel labelCoins;
	public UILabel labelCups;
	public UILabel labelHighScore;

	public void updateLabels() {
		labelCoins.text = LocaleManager.formatNumber(GlobalData.totalCoins);
		labelCups.text = LocaleManager.formatNumber(GlobalData.totalCups);
		labelHighScore.text = LocaleManager.formatNumber(GlobalData.highScore);
	}

	/// <summary>
	/// Coming home from the stats hint of the upgrade tutorial (state 1) moves it to 2, the state
	/// the store's upgrade tutorial waits for.
	/// </summary>
	public override void Reset() {
		updateLabels();
		if (GlobalData.tutorialUpgradeState == 1)
			GlobalData.tutorialUpgradeState = 2;
	}

	public void ButtonPlayClicked() {
		GlobalData.ui.uiStats.ButtonPlayClicked();
	}

	public void ButtonStoreClicked() {
		GlobalData.ui.SetState(UI.STATE.STORE, 0f, 0f, 0.1f);
	}

	public void ButtonStatsClicked() {
		UIStatsController.fromGame = false;
		GlobalData.ui.SetState(UI.STATE.STATS, 0f, 0f, 0.1f);
	}

	/// <summary>
	/// The character shown in the picker: an owned one is chosen and the run starts; any other goes
	/// to the store's purchase of its product (the product ids the picker shows the price of).
	/// </summary>
	public void ButtonCharacterClicked() {
		UICharacterController picker = GlobalData.ui.charController;
		CharactersData.Character ch = picker.getCharActual();
		if (ch.purchased) {
			GlobalData.currentCharacterPreset = ch.presetNum;
			GlobalData.SaveCurrentCostume();
			ButtonPlayClicked();
		}
		else {
			int productId = ch.presetNum == 0 ? 11 : ch.presetNum == 1 ? 13 : 12;
			InAppCore.RequestPurchase(InAppCore.getProductByID(productId).name_id);
		}
	}
}
