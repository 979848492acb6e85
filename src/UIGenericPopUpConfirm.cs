/*
 * Shows a message with either a single OK button or a yes/no pair, and reports the choice to an
 * optional callback before hiding itself. ShowPopUp sets the text, the visible buttons and the
 * callback; each button handler then calls the callback and deactivates the popup.
 */
using UnityEngine;

public class UIGenericPopUpConfirm : MonoBehaviour 
{
    public enum POPUP_TYPE
    {
        CONFIRM,
        INFO
    };
    
    public delegate void OnClick(bool yes);


    public UILabel desc;
    
    //info
    public UILabel labelOk;
    
    //confirm
    public UILabel labelYes;
    public UILabel labelNo;
    
    /// <summary>
    /// Replaced on every ShowPopUp; when null, the buttons only close the popup.
    /// </summary>
    private OnClick theCallback = null;
    
    public void ShowPopUp(POPUP_TYPE popupType, string description, string buttonok = "",
                            string buttonNo = "", string buttonYes = "",
                            OnClick callback = null)
    {
        theCallback = callback; 
        
        desc.text = description;
        
        // Visibility is switched on each label's parent object, so the whole button appears or
        // hides, not just its text.
        if (popupType == POPUP_TYPE.INFO)
        {
            labelOk.transform.parent.gameObject.SetActive(true);
            labelOk.text = buttonok;
            
            labelNo.transform.parent.gameObject.SetActive(false);
            labelYes.transform.parent.gameObject.SetActive(false);
        }
        else if (popupType == POPUP_TYPE.CONFIRM)
        {
            labelOk.transform.parent.gameObject.SetActive(false);
            
            labelNo.transform.parent.gameObject.SetActive(true);
            labelNo.text = buttonNo;

            labelYes.transform.parent.gameObject.SetActive(true);
            labelYes.text = buttonYes;
        }
    }
    
    
    public void ButtonNoClicked()
    {
        if (theCallback != null)
            theCallback (false);

        this.gameObject.SetActive(false);
    }

    public void ButtonYesClicked()
    {
        if (theCallback != null)
            theCallback (true);
        
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// OK reports true, the same as Yes.
    /// </summary>
    public void ButtonOkClicked()
    {
        if (theCallback != null)
            theCallback (true);

        this.gameObject.SetActive(false);
    }   
}
