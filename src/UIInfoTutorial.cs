using UnityEngine;

/// <summary>
/// Tutorial hint box: shows a text and hides it after the given real seconds, since the tutorial
/// slows the game down while it waits for a gesture.
/// </summary>
public class UIInfoTutorial : MonoBehaviour {

	public UILabel label;

	float hideAt = -1f;

	public void Show(string text, float timeHide) {
		label.text = text;
		label.gameObject.SetActive(true);
		hideAt = Time.unscaledTime + timeHide;
	}

	public void Reset() {
		label.gameObject.SetActive(false);
		hideAt = -1f;
	}

	void Update() {
		if (hideAt >= 0f && Time.unscaledTime >= hideAt)
			Reset();
	}
}
