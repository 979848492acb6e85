/*
 * Runs the menu and in-game screens as one state machine. SetState saves the old state, logs the
 * new state's name as a page view, hides every other screen panel over the given hide time and
 * remembers which panel to show. The panel does not appear inside SetState. Update waits until the
 * requested delay has passed and then calls Show and Reset on that panel once, passing the camera
 * flag chosen for the state. Reset moves to NONE, which hides every panel and cancels any pending
 * show.
 */
using UnityEngine;

public class UI : MonoBehaviour {
	/* Enums */
	public enum STATE	{ HOME,
						GAME,                        
						MISSIONS,
                        MYSTERY,
						HIGH_SCORE,
						STORE,
						ACHIEVEMENTS,
						STATS,
						NONE,}
	/* Propietats UNITY */

	public Camera cameraNGUI;
	public UIGameController uiGame;
	public UIHomeController uiHome;
	public UIMissionController uiMission;
	public UIComonController uiComon;
    public UIMysteryController uiMystery;
    public UIHighScoreController uiHigh;
    public UIStoreController uiStore;
    public UIAchievementsController uiAch;
    public UIStatsController uiStats;
	public UICharacterController charController;

    public UIPanel txSplash;
    public UISprite spLoading;

	/* Atributs privats */
	private STATE state;
    /// <summary>
    /// Starts as NONE, but the first SetState call from Start overwrites it with the default value
    /// of state. state is not assigned before then, so that value is HOME, the first enum member.
    /// </summary>
    private STATE lastState = STATE.NONE;

	/// <summary>
	/// Panel that Update shows once timeToShow is reached. It stays set after showing, so only
	/// timeToShow marks whether a show is still pending.
	/// </summary>
	private UIPanelGeneric panelToShow = null;

    private float fTimeHide=0.0f;
    /// <summary>
    /// Show duration that SetState saves for Update to pass to the panel's Show.
    /// </summary>
    private float fTimeShow=0.0f;
    /// <summary>
    /// Set per state in SetState and forwarded to Show. It is false for HOME and GAME and true for
    /// every other screen.
    /// </summary>
    private bool disableMainCamera = false;

	/* Mètodes del GameLogic */
    private float timeToShow = -1.0f;
	 // Use this for initialization
	public void  Start () {
        // Becomes the UI GlobalData uses, then opens the screen the global marker names: HOME at
        // launch, GAME when a run loads, MYSTERY or STATS after a run.
        GlobalData.resetInstanceUI();
	    SetState(GlobalData.pantallaActual);
        // Runs after SetState, so the common panel is reset while the target panel is still
        // waiting for the next Update to show it.
        uiComon.Reset();
	}

	public STATE getState(){
		return state;
	}

    public STATE getLastState()
    {
        return this.lastState;
    }

	/// <summary>
	/// delayShow is added to Time.time, so with the defaults the panel appears on the next Update.
	/// For example, SetState(STORE, 0.5f, 0.3f, 0.3f) called at Time.time 10 hides the other panels
	/// over 0.3 s and shows the store at 10.5 s with a 0.3 s show time. The new state's own panel
	/// is not hidden, so entering the current state again leaves it up and shows it again.
	/// </summary>
	public void SetState(STATE newState, float delayShow=0.0f, float timeHide=0.0f, float timeShow=0.0f)
	{
        lastState = state;
		this.state = newState;
        this.timeToShow = Time.time + delayShow;
        this.fTimeHide = timeHide;
        this.fTimeShow = timeShow;
        // The page name is the enum name as written, for example "HIGH_SCORE".
        GAConnect.trackPage(newState.ToString());
        // Depenent de l'estat al que es vulgui canviar s'amaguen i es mostren els panells corresponents
		switch(state){
		    case UI.STATE.HOME:
                this.disableMainCamera = false;
	            this.uiGame.Hide(timeHide);
                this.uiMission.Hide(timeHide);
                this.uiMystery.Hide(timeHide);
                this.uiHigh.Hide(timeHide);
                this.uiStore.Hide(timeHide);
                this.uiAch.Hide(timeHide);
                this.uiStats.Hide(timeHide);
                this.panelToShow = this.uiHome;
                break;
		    case UI.STATE.GAME:
                this.disableMainCamera = false;
                this.uiHome.Hide(timeHide);
                this.uiMission.Hide(timeHide);
                this.uiMystery.Hide(timeHide);
                this.uiHigh.Hide(timeHide);
                this.uiStore.Hide(timeHide);
                this.uiAch.Hide(timeHide);
                this.uiStats.Hide(timeHide);
                this.panelToShow = this.uiGame;
	    	    break;

		    case UI.STATE.MISSIONS:
                this.disableMainCamera = true;
                this.uiGame.Hide(timeHide);
                this.uiHome.Hide(timeHide);
                this.uiMystery.Hide(timeHide);
                this.uiHigh.Hide(timeHide);
                this.uiStore.Hide(timeHide);
                this.uiAch.Hide(timeHide);
                this.uiStats.Hide(timeHide);
                this.panelToShow = this.uiMission;
		    	break;

            case UI.STATE.MYSTERY:
                this.disableMainCamera = true;
                this.uiGame.Hide(timeHide);
                this.uiMission.Hide(timeHide);
                this.uiHome.Hide(timeHide);
                this.uiHigh.Hide(timeHide);
                this.uiStore.Hide(timeHide);
                this.uiAch.Hide(timeHide);
                this.uiStats.Hide(timeHide);
                this.panelToShow = this.uiMystery;
                break;

            case UI.STATE.HIGH_SCORE:
                this.disableMainCamera = true;
                this.uiGame.Hide(timeHide);
                this.uiMission.Hide(timeHide);
                this.uiHome.Hide(timeHide);
                this.uiMystery.Hide(timeHide);
                this.uiStore.Hide(timeHide);
                this.uiAch.Hide(timeHide);
                this.uiStats.Hide(timeHide);
                this.panelToShow = this.uiHigh;
                break;

            case UI.STATE.STORE:
                this.disableMainCamera = true;
                this.uiGame.Hide(timeHide);
                this.uiMission.Hide(timeHide);
                this.uiHome.Hide(timeHide);
                this.uiMystery.Hide(timeHide);
                this.uiHigh.Hide(timeHide);
                this.uiAch.Hide(timeHide);
                this.uiStats.Hide(timeHide);
                this.panelToShow = this.uiStore;
                break;
            case UI.STATE.ACHIEVEMENTS:
                this.disableMainCamera = true;
                this.uiGame.Hide(timeHide);
                this.uiMission.Hide(timeHide);
                this.uiHome.Hide(timeHide);
                this.uiMystery.Hide(timeHide);
                this.uiHigh.Hide(timeHide);
                this.uiStore.Hide(timeHide);
                this.uiStats.Hide(timeHide);
                this.panelToShow = this.uiAch;
                break;
            case UI.STATE.STATS:
                this.disableMainCamera = true;
                this.uiGame.Hide(timeHide);
                this.uiMission.Hide(timeHide);
                this.uiHome.Hide(timeHide);
                this.uiMystery.Hide(timeHide);
                this.uiHigh.Hide(timeHide);
                this.uiStore.Hide(timeHide);
                this.uiAch.Hide(timeHide);
                this.panelToShow = this.uiStats;
                break;
		    // Covers NONE: everything is hidden and nothing is pending, so no panel is shown when
		    // the delay ends.
		    default:
                this.uiGame.Hide(timeHide);
                this.uiMission.Hide(timeHide);
                this.uiHome.Hide(timeHide);
                this.uiMystery.Hide(timeHide);
                this.uiHigh.Hide(timeHide);
                this.uiStore.Hide(timeHide);
                this.uiAch.Hide(timeHide);
                this.uiStats.Hide(timeHide);
                this.timeToShow = -1.0f;
	    		break;
		}
	}

    void Update()
    {
        // A timeToShow of -1 means nothing is pending. Clearing it before Show stops the same
        // panel from being shown again on later frames.
        if (this.timeToShow >= 0.0f && Time.time >= this.timeToShow)
        {
            this.timeToShow = -1.0f;
            this.panelToShow.Show(this.fTimeShow, this.disableMainCamera);
            // Reset runs after Show each time a screen opens, so its contents are refreshed on
            // every entry.
            this.panelToShow.Reset();
        }
    }

    public void Reset()
    {
        // Hides every screen panel and cancels any pending show. lastState becomes whatever state
        // was current.
        this.SetState(UI.STATE.NONE);
    }
}
