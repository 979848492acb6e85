/*
 * Debug overlay that prints an elapsed time as hh:mm:ss and a coin count every frame. It shows its
 * input holder only while the UI is in the GAME state, and Reset sets both counters to zero.
 */
using UnityEngine;

public class UIEconomyDebug : MonoBehaviour {

    public UILabel labelTemps;
    public UILabel labelCoins;
    public GameObject inputPorter;
    public UILabel labelInput;

    private float time;
    private int nCoins;

    public void Reset()
    {
        time = 0;
        nCoins = 0;
    }

	// Use this for initialization
	void Start () {
        nCoins = 0;
	}
	
	// Update is called once per frame
	void Update () {
        int totalInt = Mathf.FloorToInt(time);
        // For example, 3725 s gives 1 hour, 2 minutes and 5 seconds, printed as 01:02:05.
        int hours = totalInt / 3600;
        int minutes = (totalInt % 3600) / 60;
        int seconds = (totalInt % 3600) % 60;
        labelTemps.text = hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
        labelCoins.text = nCoins.ToString();

        if (GlobalData.ui.getState() == UI.STATE.GAME){
            if (!inputPorter.activeSelf)
                inputPorter.SetActive(true);
        }
        else{
            if (inputPorter.activeSelf)
                inputPorter.SetActive(false);
        }
	}
}
