/*
 * Fills this object's UILabel with the item's cost, formatted by locale.
 */
using UnityEngine;

public class LabelItemCost : MonoBehaviour {

	public ItemCosts.ITEM item;
	
	void Start () {
		//locale
		GetComponent<UILabel>().text = LocaleManager.formatNumber(ItemCosts.costs[item]);
		
	}
}
