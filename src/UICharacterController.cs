/*
 * Runs the character-select screen. A swipe, or a call to rightClick or leftClick, moves
 * selectedTarget through characters and wraps at either end. centerOnTarget then refreshes the
 * name label and buy button through actualitzaGui and starts turning the 3D camera toward that
 * model. Update eases the turn and plays a voice clip when it finishes. buyCharacter marks
 * purchases in charData, saves them and redraws the button.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICharacterController : MonoBehaviour {
	[System.Serializable]
	public class character {
		public GameObject model;
		/// <summary>
		/// Cast to int, this value is also the preset number that getCharActual passes to charData.
		/// </summary>
		public CharactersData.Character.MODEL tipus;
	}
	
	private GameObject			camera3D;
	
	public List<character> characters;
	public CharactersData charData;
	public GameObject buttonBuy;     
	private UILabel labelCost;
	private UISprite spriteCoins;
	private UISprite spriteStart;
	private UILabel charName;
	
	public int selectedTarget = 0;
	private int numChars;
	
	private float ftime = -1;
	private bool isRotating;
	
	// Use this for initialization
	void Start () {
		charName = GameObject.Find("LabelCharSelected").GetComponent<UILabel>();
		// numChars is read only once, so characters added to the list later are not reached by the
		// wraparound.
		numChars = characters.Count;
		// All three children must exist under buttonBuy with these names; otherwise GetComponent
		// is called on a null result.
		labelCost = buttonBuy.transform.FindChild("lblPrice").GetComponent<UILabel>();
		spriteCoins = buttonBuy.transform.FindChild("coinSprite").GetComponent<UISprite>();
		spriteStart = buttonBuy.transform.FindChild("startSprite").GetComponent<UISprite>();

		isRotating = false;
		camera3D = GameObject.Find("Camera3D");
		GlobalData.ui.uiHome.updateLabels();
	}
	
	// Update is called once per frame
	void Update () {
		// Input and rotation pause in the mystery state or while the store is open; both are read
		// only once GlobalData.ui is set.
		if ( ( GlobalData.ui != null) && ( GlobalData.ui.getState() == UI.STATE.MYSTERY || GlobalData.ui.uiStore.visible ) )
			return;
		InputManager.INPUT input = InputManager.getInputNoList();
		switch(input)
		{
		case InputManager.INPUT.SWIPE_LEFT:
			rightClick();
			break;
		case InputManager.INPUT.SWIPE_RIGHT:
			leftClick();
			break;
		default:
			break;
		}
		
		if(isRotating)
		{
			// Each frame lerps from the current rotation toward rFinal, not from the start
			// rotation. ftime grows by 2 per second, so it reaches 1 after about 0.5 s, and the
			// turn eases out before the snap below.
			camera3D.transform.rotation = Quaternion.Lerp(camera3D.transform.rotation, rFinal, ftime);
			ftime += Time.deltaTime*2;
			ftime = Mathf.Clamp(ftime, 0, 1);
			if(ftime >= 1.0f)
			{
				isRotating = false;
				camera3D.transform.rotation = rFinal;	
				
				// Targets 1 to 3 have a clip and target 0 has none. Random.Range with int
				// arguments excludes the max, so case 1 picks 1 or 2 and case 3 picks 1 to 3.
				switch(selectedTarget)
				{
				case 1:
					AudioManager.instance.PlayOnce("s_init_game"+ Random.Range(1,3), 1);
					break;
				case 2:
					AudioManager.instance.PlayOnce("v_eligeme1", 1);
					break;
				case 3:
					AudioManager.instance.PlayOnce("w_eligeme"+ Random.Range(1,4), 1);
					break;
				}
			}
		}
	}
	
	private Quaternion rFinal;
	public void centerOnTarget() {
		GameObject target = characters[selectedTarget].model;
		
		actualitzaGui(getCharActual());
		
		// Points the camera at the model, then the multiply turns it 20 degrees about its own
		// local X axis.
		rFinal = Quaternion.LookRotation((target.transform.position-camera3D.transform.position),Vector3.up);
		rFinal *= Quaternion.Euler(-20, 0, 0);
		
		ftime = 0f;
		isRotating = true;
	}
	
	public CharactersData.Character getCharActual() {
		CharactersData.Character cd = charData.GetCharacterWithPreset((int)characters[selectedTarget].tipus);
		return cd;
	}

	public void buyCharacter(CharactersData.Character.MODEL model) {
	// WIZARD unlocks every character and redraws with the first entry. Any other model unlocks
	// only the first matching entry, and nothing is saved if no entry matches.
	if (model == CharactersData.Character.MODEL.WIZARD) {
				//unlock all
				foreach (CharactersData.Character c in charData.characters) {
						c.purchased = true;
				}
				GlobalData.SavePurchasedCostumes();
				actualitzaGui(charData.characters[0]);
		} else {
				foreach (CharactersData.Character c in charData.characters) {
						if (c.model == model) {
								c.purchased = true;
								actualitzaGui(c);
								GlobalData.SavePurchasedCostumes();
								break;
						}
				}
		}
	}

	public void actualitzaGui(CharactersData.Character cd) {
		charName.text = cd.name;

		spriteCoins.enabled = false;
		spriteStart.enabled = true;

		string cost = LocaleManager.formatNumber(cd.cost.cost);
		// Owned characters show the PLAY text with the start sprite. Presets 0 to 2 show a fixed
		// in-app product's store price, and any other preset shows its coin cost.
		if(cd.purchased)
		{
			cost = LocaleManager.getLiteral("PLAY");
		}
		else
		{
			spriteCoins.enabled = true;
			spriteStart.enabled = false;
			switch(cd.presetNum) {
				case 0:
					cost = InAppCore.getProductByID(11).price;
					break;
				case 1:
					cost = InAppCore.getProductByID(13).price;
					break;
				case 2:
					cost = InAppCore.getProductByID(12).price;
					break;
			}
		}
		
		
		labelCost.text = cost;
	}
	
	public void rightClick()
	{
		AudioManager.instance.PlayOnce("MENU_Cambio personaje", 1f);
		selectedTarget++;
		// Example with 3 characters: index 2 becomes 3, which is past the end, so it wraps to 0.
		if(selectedTarget > numChars-1)
			selectedTarget = 0;
		centerOnTarget();
	}
	
	public void leftClick()
	{
		AudioManager.instance.PlayOnce("MENU_Cambio personaje", 1f);
		selectedTarget--;
		// Example with 3 characters: index 0 becomes -1, which wraps to the last index, 2.
		if(selectedTarget < 0)
			selectedTarget = numChars-1;
		centerOnTarget();
	}
}
