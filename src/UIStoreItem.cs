/*
 * Fills one store row's labels, button and progress bar from GlobalData and the price tables, and
 * answers whether the player can afford that row. The row type is chosen from the name field: coin
 * items, real_keys packs, the five upgrade rows, or a skip row. For upgrade rows, Fill and CanBuy
 * both replace item with the cost entry of the next level. ButtonBuyClicked therefore forwards
 * whichever item the most recent of those two calls left behind.
 */
using UnityEngine;

public class UIStoreItem : MonoBehaviour{

	/// <summary>
	/// This field, not the GameObject's name, is what Fill, CanBuy and ButtonBuyClicked read as
	/// this.name.
	/// </summary>
	public string						name;
	public UILabel						labelCurrent;
	public ItemCosts.ITEM 				item;
	public UILabel						labelName;
	public UILabel						labelButton;
	public UIButton						button;
	public UISprite						spriteProgress;

	public void Fill(){
		GetComponent<UISprite>().UpdateAnchors();

		if( button != null ){
			// The button is re-enabled on every Fill, so only an upgrade at level 5 leaves it
			// disabled.
			button.isEnabled = true;
		}

		// Checked with Contains, and before the exact-name tests, so any name containing
		// coins_item takes this branch. Only SHIRT, HEADSTART and PLUS5 also show an owned count.
		if( this.name.Contains("coins_item") ){
			labelButton.text = "[ffff00]" + LocaleManager.formatNumber(ItemCosts.costs[item]);

			if( item == ItemCosts.ITEM.SHIRT ){
				labelCurrent.text = LocaleManager.getLiteral("store_current_n", "n", GlobalData.nSamarretes.ToString() );
			}else if( item == ItemCosts.ITEM.HEADSTART ){
				labelCurrent.text = LocaleManager.getLiteral("store_current_n", "n", GlobalData.nInitialShoot.ToString() );
			}else if( item == ItemCosts.ITEM.PLUS5 ){
				labelCurrent.text = LocaleManager.getLiteral("store_current_n", "n", GlobalData.nInitialPlus5.ToString() );
			}
		}else if( this.name == "real_keys" ){
			// Units shown in labelCurrent. An item not matched below, including MODEL_ALL, keeps
			// this starting value of 10.
			int currentUnits = 10;

			if( item == ItemCosts.ITEM.TIER1_CUPS ){
				currentUnits = 10;
				// Cup tiers 1 to 6 read the store price from positions 0 to 5 of the in-app
				// product list, so that list must hold at least as many products as the highest
				// tier used.
				labelButton.text = "[ffffff]"+LocaleManager.getLiteral("BUY") + "[-]\n[ffff00]" + InAppCore.getProductList()[0].price + "[-]";
			}else if( item == ItemCosts.ITEM.TIER2_CUPS ){
				currentUnits = 25;
				labelButton.text = "[ffffff]"+LocaleManager.getLiteral("BUY") + "[-]\n[ffff00]" + InAppCore.getProductList()[1].price + "[-]";
			}else if( item == ItemCosts.ITEM.TIER3_CUPS ){
				currentUnits = 60;
				labelButton.text = "[ffffff]"+LocaleManager.getLiteral("BUY") + "[-]\n[ffff00]" + InAppCore.getProductList()[2].price + "[-]";
			}else if( item == ItemCosts.ITEM.TIER4_CUPS ){
				currentUnits = 175;
				labelButton.text = "[ffffff]"+LocaleManager.getLiteral("BUY") + "[-]\n[ffff00]" + InAppCore.getProductList()[3].price + "[-]";
			}else if( item == ItemCosts.ITEM.TIER5_CUPS ){
				currentUnits = 400;
				labelButton.text = "[ffffff]"+LocaleManager.getLiteral("BUY") + "[-]\n[ffff00]" + InAppCore.getProductList()[4].price + "[-]";
			}else if( item == ItemCosts.ITEM.TIER6_CUPS ){
				currentUnits = 1000;
				labelButton.text = "[ffffff]"+LocaleManager.getLiteral("BUY") + "[-]\n[ffff00]" + InAppCore.getProductList()[5].price + "[-]";
			}else if (item == ItemCosts.ITEM.COINS1) {
				currentUnits = 2500 ;
				labelButton.text = LocaleManager.formatNumber(ItemCosts.costs[item]);
			}else if (item == ItemCosts.ITEM.COINS2) {
				currentUnits = 15000;
				labelButton.text = LocaleManager.formatNumber(ItemCosts.costs[item]);
			}else if (item == ItemCosts.ITEM.COINS3) {
				currentUnits = 50000;
				labelButton.text = LocaleManager.formatNumber(ItemCosts.costs[item]);
			}else if (item == ItemCosts.ITEM.COINS4) {
				currentUnits = 150000;
				labelButton.text = LocaleManager.formatNumber(ItemCosts.costs[item]);
			}else if (item == ItemCosts.ITEM.COINS5) {
				currentUnits = 500000;
				labelButton.text = LocaleManager.formatNumber(ItemCosts.costs[item]);
			}else if( item == ItemCosts.ITEM.DOUBLE_COINS_1 ){
				currentUnits = 10;
				labelButton.text = LocaleManager.formatNumber(ItemCosts.costs[item]);
				// Double-coin tiers show a duration text instead of a unit count; the check after
				// this chain stops the count from overwriting it.
				labelCurrent.text = LocaleManager.getLiteral("TIER_1_DOUBLECOINS_DURATION");
			}else if( item == ItemCosts.ITEM.DOUBLE_COINS_2 ){
				currentUnits = 30;
				labelButton.text = LocaleManager.formatNumber(ItemCosts.costs[item]);
				labelCurrent.text = LocaleManager.getLiteral("TIER_2_DOUBLECOINS_DURATION");
			}else if( item == ItemCosts.ITEM.DOUBLE_COINS_3 ){
				currentUnits = 60;
				labelButton.text = LocaleManager.formatNumber(ItemCosts.costs[item]);
				labelCurrent.text = LocaleManager.getLiteral("TIER_3_DOUBLECOINS_DURATION");
			}else if( item == ItemCosts.ITEM.DOUBLE_COINS_4 ){
				currentUnits = 120;
				labelButton.text = LocaleManager.formatNumber(ItemCosts.costs[item]);
				labelCurrent.text = LocaleManager.getLiteral("TIER_4_DOUBLECOINS_DURATION");
			}else if( item == ItemCosts.ITEM.MODEL_ALL ){
				labelButton.text = "[ffffff]"+LocaleManager.getLiteral("BUY") + "[-]\n[ffff00]" + InAppCore.getProductByID( 14 ).price + "[-]";
			}
			
			// labelCurrent may be unset on these rows, hence the null check.
			if( labelCurrent != null ){
				if( item != ItemCosts.ITEM.DOUBLE_COINS_1 && item != ItemCosts.ITEM.DOUBLE_COINS_2 && item != ItemCosts.ITEM.DOUBLE_COINS_3 && item != ItemCosts.ITEM.DOUBLE_COINS_4 ){
					labelCurrent.text = LocaleManager.formatNumber(currentUnits);
				}
			}
		}else if( this.name == ("coins_upgrade_shot") ){
			labelName.text = LocaleManager.getLiteral("flying_shot") +" Lv."+ GlobalData.levelPowerShot;

			// HEADSTART marks "no next level". It stays set at level 5 and for any level outside 1
			// to 4, and in that case the button text is not replaced with a price.
			ItemCosts.ITEM iext = (ItemCosts.ITEM)(ItemCosts.ITEM.HEADSTART);
			// Level n maps to the level n+1 cost entry; for example, level 2 shows and stores the
			// cost of POWER_SHOOT_LEVEL3.
			if( GlobalData.levelPowerShot == 1 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_SHOOT_LEVEL2);
			}else if( GlobalData.levelPowerShot == 2 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_SHOOT_LEVEL3);
			}else if( GlobalData.levelPowerShot == 3 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_SHOOT_LEVEL4);
			}else if( GlobalData.levelPowerShot == 4 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_SHOOT_LEVEL5);
			}else if( GlobalData.levelPowerShot == 5 ){
				labelButton.text = "[ffff00]" + LocaleManager.getLiteral("MAX_POWER");
				if( button != null ){
					button.isEnabled = false;
				}
			}
			if( spriteProgress != null ){
				// The bar fills in fifths, so level 3 gives 0.6 and level 5 gives a full bar.
				spriteProgress.fillAmount = GlobalData.levelPowerShot/5f;
			}

			// At max level this sets item to HEADSTART, so a later ButtonBuyClicked forwards
			// HEADSTART for this row.
			item = iext;
			if( iext != ItemCosts.ITEM.HEADSTART ){
				labelButton.text = "[ffff00]" + LocaleManager.formatNumber(ItemCosts.costs[iext]);
			}
		}else if( this.name == ("coins_upgrade_jump") ){
			// Same level-to-next-cost scheme as the shot upgrade, applied to the jump level.
			labelName.text = LocaleManager.getLiteral("power_jump_name") +" Lv."+ GlobalData.levelJump;

			ItemCosts.ITEM iext = (ItemCosts.ITEM)(ItemCosts.ITEM.HEADSTART);
			if( GlobalData.levelJump == 1 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_BOOTS_LEVEL2);
			}else if( GlobalData.levelJump == 2 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_BOOTS_LEVEL3);
			}else if( GlobalData.levelJump == 3 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_BOOTS_LEVEL4);
			}else if( GlobalData.levelJump == 4 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_BOOTS_LEVEL5);
			}else if( GlobalData.levelJump == 5 ){
				labelButton.text = "[ffff00]" + LocaleManager.getLiteral("MAX_POWER");
				if( button != null ){
					button.isEnabled = false;
				}
			}
			if( spriteProgress != null ){
				spriteProgress.fillAmount = GlobalData.levelJump/5f;
			}

			item = iext;
			if( iext != ItemCosts.ITEM.HEADSTART ){
				labelButton.text = "[ffff00]" + LocaleManager.formatNumber(ItemCosts.costs[iext]);
			}
		}else if( this.name == ("coins_upgrade_magnet") ){
			// Same scheme as the shot upgrade, for the magnet level.
			labelName.text = LocaleManager.getLiteral("power_magnet_name") +" Lv."+ GlobalData.levelMagnet;
			
			ItemCosts.ITEM iext = (ItemCosts.ITEM)(ItemCosts.ITEM.HEADSTART);
			if( GlobalData.levelMagnet == 1 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_MAGNET_LEVEL2);
			}else if( GlobalData.levelMagnet == 2 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_MAGNET_LEVEL3);
			}else if( GlobalData.levelMagnet == 3 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_MAGNET_LEVEL4);
			}else if( GlobalData.levelMagnet == 4 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_MAGNET_LEVEL5);
			}else if( GlobalData.levelMagnet == 5 ){
				labelButton.text = "[ffff00]" + LocaleManager.getLiteral("MAX_POWER");
				if( button != null ){
					button.isEnabled = false;
				}
			}
			if( spriteProgress != null ){
				spriteProgress.fillAmount = GlobalData.levelMagnet/5f;
			}
			
			item = iext;
			if( iext != ItemCosts.ITEM.HEADSTART ){
				labelButton.text = "[ffff00]" + LocaleManager.formatNumber(ItemCosts.costs[iext]);
			}
		}else if( this.name == ("coins_upgrade_x2score") ){
			// Same scheme as the shot upgrade, for the x2 score level.
			labelName.text = LocaleManager.getLiteral("power_x2score_name") +" Lv."+ GlobalData.levelX2Score;

			ItemCosts.ITEM iext = (ItemCosts.ITEM)(ItemCosts.ITEM.HEADSTART);
			if( GlobalData.levelX2Score == 1 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCORE_LEVEL2);
			}else if( GlobalData.levelX2Score == 2 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCORE_LEVEL3);
			}else if( GlobalData.levelX2Score == 3 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCORE_LEVEL4);
			}else if( GlobalData.levelX2Score == 4 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCORE_LEVEL5);
			}else if( GlobalData.levelX2Score == 5 ){
				labelButton.text = "[ffff00]" + LocaleManager.getLiteral("MAX_POWER");
				if( button != null ){
					button.isEnabled = false;
				}
			}
			if( spriteProgress != null ){
				spriteProgress.fillAmount = GlobalData.levelX2Score/5f;
			}
			
			item = iext;
			if( iext != ItemCosts.ITEM.HEADSTART ){
				labelButton.text = "[ffff00]" + LocaleManager.formatNumber(ItemCosts.costs[iext]);
			}
		}else if( this.name == ("coins_upgrade_x2coin") ){
			// Same scheme as the shot upgrade, for the x2 coin level.
			labelName.text = LocaleManager.getLiteral("power_x2Coin_name") +" Lv."+ GlobalData.levelX2Coins;

			ItemCosts.ITEM iext = (ItemCosts.ITEM)(ItemCosts.ITEM.HEADSTART);
			if( GlobalData.levelX2Coins == 1 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCOIN_LEVEL2);
			}else if( GlobalData.levelX2Coins == 2 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCOIN_LEVEL3);
			}else if( GlobalData.levelX2Coins == 3 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCOIN_LEVEL4);
			}else if( GlobalData.levelX2Coins == 4 ){
				iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCOIN_LEVEL5);
			}else if( GlobalData.levelX2Coins == 5 ){
				labelButton.text = "[ffff00]" + LocaleManager.getLiteral("MAX_POWER");
				if( button != null ){
					button.isEnabled = false;
				}
			}
			if( spriteProgress != null ){
				spriteProgress.fillAmount = GlobalData.levelX2Coins/5f;
			}
			
			item = iext;
			if( iext != ItemCosts.ITEM.HEADSTART ){
				labelButton.text = "[ffff00]" + LocaleManager.formatNumber(ItemCosts.costs[iext]);
			}
		}else if( this.name.Contains("item_skip") ){
			// Reads the single character after the item_skip prefix. int.Parse throws if that
			// character is not a digit, and Substring throws if the name ends at the prefix. The
			// price itself comes only from the current mission level.
			int skip = int.Parse( this.name.Substring("item_skip".Length, 1));
			labelButton.text = "[ffff00]" + LocaleManager.formatNumber(GlobalData.GetSkipCost(MissionControl.missionLevel));
		}

	}


	/// <summary>
	/// Rows whose grandparent is ScrollPanelMoney are never coin purchases, so they return false.
	/// The other rows compare totalCoins with the cost that Fill would show. real_keys rows and
	/// maxed upgrades fall through to the final false.
	/// </summary>
	public bool CanBuy(){
		if( transform.parent.parent.name == "ScrollPanelMoney" ){
			return false;
		}else{

			if( this.name.Contains("coins_item") ){
				// Affordable when coins exactly equal the cost; for example, 500 coins against a
				// cost of 500 returns true.
				return GlobalData.totalCoins >= ItemCosts.costs[item];
			}else if( this.name == ("coins_upgrade_shot") ){

				ItemCosts.ITEM iext = (ItemCosts.ITEM)(ItemCosts.ITEM.HEADSTART);
				if( GlobalData.levelPowerShot == 1 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_SHOOT_LEVEL2);
				}else if( GlobalData.levelPowerShot == 2 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_SHOOT_LEVEL3);
				}else if( GlobalData.levelPowerShot == 3 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_SHOOT_LEVEL4);
				}else if( GlobalData.levelPowerShot == 4 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_SHOOT_LEVEL5);
				}

				// Like Fill, this updates item to the next-level entry, so CanBuy can be called
				// instead of Fill before a purchase.
				item = iext;
				if( iext != ItemCosts.ITEM.HEADSTART ){
					return GlobalData.totalCoins >= ItemCosts.costs[iext];
				}
			}else if( this.name == ("coins_upgrade_jump") ){

				ItemCosts.ITEM iext = (ItemCosts.ITEM)(ItemCosts.ITEM.HEADSTART);
				if( GlobalData.levelJump == 1 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_BOOTS_LEVEL2);
				}else if( GlobalData.levelJump == 2 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_BOOTS_LEVEL3);
				}else if( GlobalData.levelJump == 3 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_BOOTS_LEVEL4);
				}else if( GlobalData.levelJump == 4 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_BOOTS_LEVEL5);
				}

				item = iext;
				if( iext != ItemCosts.ITEM.HEADSTART ){
					return GlobalData.totalCoins >= ItemCosts.costs[iext];
				}

			}else if( this.name == ("coins_upgrade_magnet") ){
				ItemCosts.ITEM iext = (ItemCosts.ITEM)(ItemCosts.ITEM.HEADSTART);
				if( GlobalData.levelMagnet == 1 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_MAGNET_LEVEL2);
				}else if( GlobalData.levelMagnet == 2 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_MAGNET_LEVEL3);
				}else if( GlobalData.levelMagnet == 3 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_MAGNET_LEVEL4);
				}else if( GlobalData.levelMagnet == 4 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_MAGNET_LEVEL5);
				}
				
				item = iext;
				if( iext != ItemCosts.ITEM.HEADSTART ){
					return GlobalData.totalCoins >= ItemCosts.costs[iext];
				}
				
			}else if( this.name == ("coins_upgrade_x2score") ){
				ItemCosts.ITEM iext = (ItemCosts.ITEM)(ItemCosts.ITEM.HEADSTART);
				if( GlobalData.levelX2Score == 1 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCORE_LEVEL2);
				}else if( GlobalData.levelX2Score == 2 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCORE_LEVEL3);
				}else if( GlobalData.levelX2Score == 3 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCORE_LEVEL4);
				}else if( GlobalData.levelX2Score == 4 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCORE_LEVEL5);
				}
				
				item = iext;
				if( iext != ItemCosts.ITEM.HEADSTART ){
					return GlobalData.totalCoins >= ItemCosts.costs[iext];
				}
				
			}else if( this.name == ("coins_upgrade_x2coin") ){
				ItemCosts.ITEM iext = (ItemCosts.ITEM)(ItemCosts.ITEM.HEADSTART);
				if( GlobalData.levelX2Coins == 1 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCOIN_LEVEL2);
				}else if( GlobalData.levelX2Coins == 2 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCOIN_LEVEL3);
				}else if( GlobalData.levelX2Coins == 3 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCOIN_LEVEL4);
				}else if( GlobalData.levelX2Coins == 4 ){
					iext = (ItemCosts.ITEM)(ItemCosts.ITEM.POWER_X2SCOIN_LEVEL5);
				}
				
				item = iext;
				if( iext != ItemCosts.ITEM.HEADSTART ){
					return GlobalData.totalCoins >= ItemCosts.costs[iext];
				}
			}else if( this.name.Contains("item_skip") ){
				// Uses the same skip cost that Fill shows, without parsing the digit from the
				// name.
				return GlobalData.totalCoins >= GlobalData.GetSkipCost(MissionControl.missionLevel);
			}
		}

		return false;
	}

	public void ButtonBuyClicked(){
		// Passes the current item along; for upgrade rows, Fill or CanBuy must run first so that
		// item names the next level.
		GlobalData.ui.uiStore.ButtonBuyClicked( this.name, item );
	}
}
