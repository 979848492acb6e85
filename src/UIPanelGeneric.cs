using UnityEngine;

// Clase base que es el padre de totes les que controlen els panells
public class UIPanelGeneric : MonoBehaviour {

	public UIPanel		myPanel;
	/// <summary>
	/// Stored on Show but never read in this class.
	/// </summary>
	bool MainCameraShouldDisable=false;
	public bool			visible=true;

	/* Métodos */

	// Virtuales
	public virtual void Reset(){}
	public virtual void OnCompleteShow(){}
	public virtual void OnIsGoingToShow(){}
	public virtual void OnIsGoingToHide(){}
	public virtual void OnCompleteHide(){}



	public void Show(float time,bool _mainCamShouldDisable=false)
	{	
		// Show and Hide are ignored when the panel is already in the target state, but visible
		// only changes when the tween finishes, so repeated calls during a tween start another
		// tween.
		if (visible) 
			return;

		MainCameraShouldDisable = _mainCamShouldDisable;

		// Children are activated before the fade so they are visible while alpha goes from 0 to 1.
		NGUITools.SetActiveChildren (this.gameObject, true);

		OnIsGoingToShow ();

		//Anima respecto al tiempo y si tiene hijos los activa
		iTween.ValueTo ( myPanel.gameObject, iTween.Hash ( "from", 0.0f,
			"to", 1.0f, 
			"time", time,
			"onupdatetarget", gameObject, 
			"onupdate", "OnUpdateValueToShow", 
			"oncompletetarget", gameObject,
			"oncomplete", "ActivateChildren" ) );
	}

	public void Hide(float time)
	{	
		if (!visible)
			return;

		OnIsGoingToHide ();

		//Anima respecto al tiempo y si tiene hijos los desactiva
		iTween.ValueTo ( myPanel.gameObject, iTween.Hash ( "from", 1.0f,
														   "to", 0.0f, 
														   "time", time,
														   "onupdatetarget", gameObject, 
														   "onupdate", "OnUpdateValueToShow", 
														   "oncompletetarget", gameObject,
														   "oncomplete", "DeactivateChildren" ) );
	}

	void ActivateChildren()
	{
		OnCompleteShow ();

		visible = true;
	}

	void DeactivateChildren()
	{
		OnCompleteHide ();

		// Children are deactivated only after the fade-out ends, so they stay visible during it.
		NGUITools.SetActiveChildren (this.gameObject, false);

		visible = false;
	}
	
	void OnUpdateValueToShow(float newValue)
	{
		myPanel.alpha = newValue;
	}
}
