using UnityEngine;

/*
 * Clase que controla el comportament del pop up del canvas principal
 */
public class UIPopUpController : MonoBehaviour 
{
	// referencies als components del canvas
	public UISprite sprite;
	public UILabel labelTotal, labelCups;
	public UISprite spriteCup, spriteDrink;
	public UILabel labelCupAwarded;

	// Funció que genera el pop up amb la informació adient donada
	public void Generate( UIComonController.UIGamePopUp info )
	{
		// Each popup type enables its own set of widgets and disables the rest, since one popup
		// object is reused for every type.
		if (info.type == UIComonController.UIGamePopUp.TYPE.GENERIC) {
			labelCupAwarded.enabled = false;
			labelCups.enabled = false;
			spriteCup.enabled = false;
			labelTotal.enabled = true;
			spriteDrink.enabled = false;
			labelTotal.text = info.text;
		} else if (info.type == UIComonController.UIGamePopUp.TYPE.CUP) {
			labelTotal.enabled = false;
			spriteDrink.enabled=false;
			labelCupAwarded.enabled = true;
			spriteCup.enabled = true;
			labelCups.enabled = true;
			labelCups.text = info.text;
		} 
		else if (info.type == UIComonController.UIGamePopUp.TYPE.DRINK) 
		{
			labelTotal.enabled = false;
			spriteDrink.enabled =true;
			labelCupAwarded.enabled = true;
			spriteCup.enabled = false;
			labelCups.enabled = true;
			labelCups.text = info.text;
		}

	}
}
