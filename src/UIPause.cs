using UnityEngine;
using System;

/*
 * Clase que controla el comportament del joc quan està en pausa
 */
public class UIPause : MonoBehaviour 
{
	// referencies als buttons del pausing UI
	public GameObject buttonHome, buttonPlay, window;
	/// <summary>
	/// tick and labelDes are indexed by mission, so each needs at least as many entries as
	/// MissionControl.activeMissions.
	/// </summary>
	public GameObject[] tick;
	public UILabel[] labelDes;
	public GameObject confirmatiomWindow;
    public GameObject goButtonVideo;
	
	// accions de input ala pausa
	// Funció que reseteja el pausing UI
	public void Reset()
	{
		// mostrem la finestra amb els botons i moodificacions necessaries
		buttonHome.SetActive( true );
		buttonPlay.SetActive( true );
		window.SetActive( true );
		confirmatiomWindow.SetActive( false );

		// missions del pausing
		for( int i=0; i<MissionControl.activeMissions.Length; i++)
		{
			int pos = (int)MissionControl.activeMissions[i].type;
			string type;
			if( MissionControl.activeMissions[i].oneRun)
				type = "run";
			else
				type = "total";
			
			int n = MissionControl.activeMissions[i].number;
			int curr = MissionControl.activeMissions[i].current;
		
			string aux;
			// A single space marks a mission with no extra text, so no literal is looked up.
			if( MissionControl.activeMissions[i].aux == " " )
				aux = string.Empty;
			else
				aux = LocaleManager.getLiteral(MissionControl.activeMissions[i].aux);
			// si està completada posem el tick altrament no
			string des;
			if ( MissionControl.activeMissions [i].completed ) 
			{
				tick [i].SetActive (true);
                des = LocaleManager.getLiteral("MISSION_" + pos.ToString() + "_" + type, "n", n.ToString(), "aux", aux);
			} 
			else 
			{
				tick [i].SetActive (false);
				// Unfinished missions add how many are left, e.g. number 10 with current 7 shows 3
				// remaining.
				des = LocaleManager.getLiteral ("MISSION_" + pos.ToString () + "_" + type, "n", n.ToString (), "aux", aux) +
                    LocaleManager.getLiteral ("r_remaining", "r", (n - curr).ToString ());
			}
		
			// posem la descripcio previament adequada
			labelDes [i].text = des;
			labelDes[i].AssumeNaturalSize ();
			// The collider is resized to the label's natural size so the tap area follows the text
			// length.
			labelDes[i].GetComponent<BoxCollider>().size = new Vector3(
				labelDes [i].width,
				labelDes [i].height,
				0);
		}
        AdsManager.showBanner(false);
    }
	
	// Funció cridada quan es prem el button de resum
	public void ButtonResum()
	{
        AdsManager.hideBanner();
        mobileIntegration.trackEvent("InGame Acciones", "Pause", "Acciones-Pause-Continuar", 0L);
	}
	
	// Funció cridada quan es prem el botó home
	public void ButtonHome()
	{
        AdsManager.hideBanner();
		buttonHome.SetActive( false );
		buttonPlay.SetActive( false );
		window.SetActive( false );
		confirmatiomWindow.SetActive( true );
        mobileIntegration.trackEvent("InGame Acciones", "Pause", "Acciones-Pause-Home", 0L);
	}
	
	// Funció cridada quan es confirma el sortir del joc
	public void ButtonExitConfirmationYES()
	{	
        Game.Instance.worldGenerator.ReleaseAll();
        Biomes.reset();
        // Golden balls are zeroed before the check below, so leaving from pause always goes to
        // HOME.
        GlobalData.goldenBalls = 0;
		AdsManager.hideBanner();
		GlobalData.ui.uiGame.ButtonResume();
		if( GlobalData.goldenBalls > 0 ){
			// anem a la gb
			GlobalData.pantallaActual = UI.STATE.MYSTERY;

		}else{

			// anem al home
			GlobalData.pantallaActual = UI.STATE.HOME;

		}
		
		GlobalData.activateSplash ();
		Application.LoadLevel ("mainmenu");

        mobileIntegration.trackEvent("InGame Acciones", "Pause", "Acciones-Pause-SI", 0L);
        
	}
	
	// Funció cridada quan es cancel·la el sortir del joc
	public void ButtonExitConfirmationNO()
	{
        AdsManager.showBanner(false);
        buttonHome.SetActive( true );
 		buttonPlay.SetActive( true );
 		window.SetActive( true );
        confirmatiomWindow.SetActive( false );
        mobileIntegration.trackEvent("InGame Acciones", "Pause", "Acciones-Pause-NO", 0L);
        
	}
	
	// Funció cridada en prèmer el botó de guanyar una bebida energètica veient un vídeo
	public void ButtonVideoForFrink()
	{
        mobileIntegration.trackEvent("InGame Acciones", "Pause", "Acciones-Pause-VerVideo", 0L);
        mobileIntegration.trackEvent("Objetos Recibidos", "Ver Publicidad", "ObjetosRecibidos-PubliVideo-Pause-EnergyDrink", 400L);

        // The time of the video view is stored and saved before the ad starts.
        AdsManager.dateViewVideoForDrink = System.DateTime.Now;
        AdsManager.SaveDateVideoDrink();

        AdVideoManager.ShowAwardedVideo(delegate (string name,int n)
       {
           GlobalData.AwardShirt(1);
           GlobalData.ui.uiComon.ShowDrinkAward(1);
           // Reset rebuilds the pause window after the award so it is shown again.
           Reset();// perquè no se oculti
            GlobalData.ui.uiGame.UpdatePowerGUI(UIPower.TYPE.DRINK);

       });
	}
}
