using UnityEngine;

/// <summary>
/// Common popup layer over every screen: reward and notice popups drawn by the UIPopUpController,
/// each hidden again after timeShow real seconds (popups also show while the game is paused).
/// </summary>
public class UIComonController : MonoBehaviour {

	public class UIGamePopUp {
		public enum TYPE { GENERIC, CUP, DRINK }
		public TYPE type;
		public string text;
	}

	public UIPopUpController popUp;
	public float timeShow = 2.5f;

	float hideAt = -1f;

	public void Reset() {
		popUp.gameObject.SetActive(false);
		hideAt = -1f;
	}

	public void ShowCustomPopUp(string text) {
		Show(UIGamePopUp.TYPE.GENERIC, text);
	}

	public void ShowCupsAward(int n) {
		Show(UIGamePopUp.TYPE.CUP, "+" + n);
	}

	public void ShowDrinkAward(int n) {
		Show(UIGamePopUp.TYPE.DRINK, "+" + n);
	}

	void Show(UIGamePopUp.TYPE type, string text) {
		UIGamePopUp info = new UIGamePopUp();
		info.type = type;
		info.text = text;
		popUp.gameObject.SetActive(true);
		popUp.Generate(info);
		hideAt = Time.unscaledTime + timeShow;
	}

	void Update() {
		if (hideAt >= 0f && Time.unscaledTime >= hideAt)
			Reset();
	}
}
