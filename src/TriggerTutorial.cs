/*
 * Tutorial step placed as a course obstacle. The first time a collider tagged Player enters or
 * stays inside it, it can show localized text. It may then finish the tutorial, or slow time and
 * show the swipe prompt for the required action. Init clears the one-shot flag so the trigger can
 * fire again after reuse.
 */
using UnityEngine;

public class TriggerTutorial : BaseObstacle
{
	[Header("Should the trigger end tutorial?")]
	public bool endTutorial = false;

    [Header("Action to make")]
    public InputManager.INPUT action = InputManager.INPUT.NONE;
    
    [Header("Should the trigger show invincible shirt?")]
    public bool shirtAvailable = false;

    [Header("Should the trigger show some thext?")]
    public bool showInfo = false;
    public string textInfo = "";
    public float timeHideInfo = 1.1f;

    bool triggerEntered = false;

    public override void Init()
    {
        base.Init();
		triggerEntered = false;
    }

    public override void Begin()
    {
        base.Begin();
    }

    /// <summary>
    /// Stay forwards to enter, so a player already inside when the trigger becomes active still
    /// fires it once.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        OnTriggerEnter(other);
    }

	void OnTriggerEnter(Collider other)
    {
        if (triggerEntered)
            return;
        if (other.collider.tag != "Player")
            return;
        triggerEntered = true;
        if (showInfo)
        {
			GlobalData.ui.uiGame.infoTutorial.Show(LocaleManager.getLiteral(textInfo), timeHideInfo);
        }

		// Finishing the tutorial returns before the action prompt, so an action set on the same
		// trigger is never shown.
		if (endTutorial)
        {
			GlobalData.TutorialFinished ();
			return;
        }

        if (action != InputManager.INPUT.NONE)
        {
            // Time runs at a quarter of normal speed while the prompt is up, with
            // ReduceTimescaleProgressive set alongside; the drink prompt is added only for
            // TAP_SHIRT.
            Time.timeScale = 0.25f;
			GlobalData.ReduceTimescaleProgressive = true;
            GlobalData.ui.uiGame.ShowSwipeGUI(action, true);
            if (action == InputManager.INPUT.TAP_SHIRT)
            {
             	GlobalData.ui.uiGame.ShowDrink(true);   
            }
        }
	}
}
