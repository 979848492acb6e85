/*
 * Runs a store tutorial overlay: Enable shows the background and arrow, then Update scrolls
 * m_TrScroll upward at 300 units per second, starting from local y -50. It stops once m_TrJump is
 * above the store's position.
 */
using UnityEngine;

public class UITutorialStoreUpgrade : MonoBehaviour {

	public GameObject	bg1;
	public Transform	m_TrScroll;
	public GameObject	arrow;
	public Transform	m_TrJump;
	public UILabel		labelButton;
	private Vector3		localPos;
	private float		targetscrolly;
	private bool		active = false;



	public void Enable(){
		bg1.SetActive (true);
		arrow.SetActive (true);
		localPos = m_TrScroll.localPosition;
		localPos.y = -50;

		if( labelButton != null ){
			labelButton.text = LocaleManager.getLiteral("FREE");
		}

		targetscrolly = 230.3359f;

		active = true;
	}

	public void Disable(){
		active = false;
		bg1.SetActive (false);
		arrow.SetActive (false);
		this.gameObject.SetActive(false);
	}


	// Update is called once per frame
	void Update () {
		if( !active )
			return;

		localPos.y += 300*Time.deltaTime;
		if( (m_TrJump.position - GlobalData.ui.uiStore.transform.position).y > 0 ){
			active = false;
		}

		// Still written on the frame that clears active, so the last step is applied. Example:
		// after 1 s the y value is 250.
		m_TrScroll.localPosition = localPos;
	}
	
}
