using UnityEngine;

public class LabelLocalization : MonoBehaviour {

	// Use this for initialization
	void Start () {
		//locale
		UILabel _label = GetComponent<UILabel>();
		// The label's design-time text is used as the lookup key; unknown keys are left as they
		// are.
		_label.text = LocaleManager.getLiteral(_label.text);
	}
}
