/*
 * Runs a score panel that shows coin, cup and high-score totals and, when the player is logged
 * into Facebook, a ranked list of friend scores. Reset sets up the panel and starts an
 * asynchronous friend-score load. On success that load calls FillRank, and on failure it schedules
 * another Reset. FacebookLoginClicked logs in, grants a one-time cup award, sends the local high
 * score and then loads friend scores the same way. FillRank merges CloudScore.m_FriendScores with
 * the player's own profile, sorts them by score and adds one row per profile under the table; the
 * rows stay transparent until SetRankVisible runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStatsController : UIPanelGeneric
{
	/// <summary>
	/// Row views currently under the table, in rank order; a row's index here matches its
	/// GameObject name, and image callbacks compare against this list.
	/// </summary>
	private List<UIScorePlayerView> lRank = new List<UIScorePlayerView>();
	public UILabel labelNumHighScore;
	public Object prefab;
	public UILabel labelCoins;
	public UILabel labelCups;
	public UITable table;

	public GameObject goButtonPlussign;
	public GameObject goButtonPlusRank;

	public UI globalUI;
	public GameObject goScreenInvite;
	public GameObject buttonInvite;
	public UIWidget wLoginScreen;
	public GameObject buttonReplay;

	public GameObject loadingGO;

	public GameObject tutorialGoHome;
	public UILabel labelInfoStatus;

	private bool animationScore;
	/// <summary>
	/// Static so it can be set before the panel opens; together with the tutorial conditions in
	/// Reset it decides whether tutorialGoHome is shown.
	/// </summary>
	public static bool fromGame = false;


	/// <summary>
	/// Shows exactly one of the two games-service buttons: the rank button when logged in, the
	/// sign-in button otherwise, whichever way fromGame is set. Update calls it every frame, so the
	/// buttons follow sign-in changes.
	/// </summary>
	void checkLoggedGames()
	{
		if (fromGame) {
	
			if (mobileIntegration.isLoggedGames ()) {
				goButtonPlusRank.SetActive (true);
				goButtonPlussign.SetActive (false);
			} else {
				goButtonPlussign.SetActive (true);
				goButtonPlusRank.SetActive (false);
			}
		} else {
				if (mobileIntegration.isLoggedGames ()) {
					goButtonPlusRank.SetActive (true);
					goButtonPlussign.SetActive (false);
				} else {
					goButtonPlussign.SetActive (true);
					goButtonPlusRank.SetActive (false);
				}
			
		}
	}
	/// <summary>
	/// Called when the panel opens, from timers and from failure callbacks; old rows are destroyed
	/// immediately so the next FillRank starts again at index 0.
	/// </summary>
	public override void Reset ()
	{
		table.gameObject.SetActive (true);

		labelCoins.text = LocaleManager.formatNumber (GlobalData.totalCoins);
		labelCups.text = LocaleManager.formatNumber (GlobalData.totalCups);
	
		for (int i = 0; i < lRank.Count; i++) {
			DestroyImmediate (lRank [i].gameObject);
		}
		lRank.Clear ();
	
		labelNumHighScore.text = LocaleManager.formatNumber (GlobalData.highScore);

		goButtonPlusRank.SetActive (false);
		goButtonPlussign.SetActive (false);
	

		goScreenInvite.SetActive (false);
		buttonReplay.SetActive (true);

		if (fromGame) {
			checkLoggedGames ();

		} else {
			checkLoggedGames ();
		}

		// Shown only on return from a game, with the upgrade tutorial not done and levelJump equal
		// to 1; while it is active, FillRank returns without building rows.
		if (fromGame && !GlobalData.DidTutorialUpgrade () && GlobalData.levelJump == 1) {
			tutorialGoHome.SetActive (true);
			GlobalData.tutorialUpgradeState = 1;
		} else {
			tutorialGoHome.SetActive (false);
		}

		bool logged = FacebookCore.GetInstance ().isLoggedIn ();

		Debug.Log (loadingGO == null ? "1 loadingGO is null" : "loadingGO exists");
		if (logged) {
			buttonInvite.SetActive (true);
			 

			loadingGO.SetActive (true);
			labelInfoStatus.gameObject.SetActive (true);

			labelInfoStatus.text = LocaleManager.getLiteral ("score_loading_scores_status");

			wLoginScreen.gameObject.SetActive (false);




			// On failure, Reset is invoked by method name after 10 seconds, so the load repeats
			// every 10 seconds while it keeps failing and the player stays logged in.
			CloudScore.GetInstance ().LoadFriendScores (FacebookCore.GetInstance ().GetFriendIDList (), 0, delegate(bool ok) {
				
				if (ok) {
					loadingGO.SetActive (false);
					labelInfoStatus.gameObject.SetActive (false);

					wLoginScreen.gameObject.SetActive (false);

					if (CloudScore.m_FriendScores.Count > 0) {
						goScreenInvite.SetActive (false);
						FillRank ();
				

					} else {
						goScreenInvite.SetActive (true);
					}
				} else {
					loadingGO.SetActive (false);
					labelInfoStatus.gameObject.SetActive (true);
					labelInfoStatus.text = LocaleManager.getLiteral ("scores_not_loaded_error");

					Invoke ("Reset", 10.0f);
				}
			});
		} else {
			loadingGO.SetActive (false);
			buttonInvite.SetActive (false);
			goScreenInvite.SetActive (false);

			labelInfoStatus.gameObject.SetActive (false);

			wLoginScreen.gameObject.SetActive (true);
			wLoginScreen.alpha = 1;
		}

	}

	/// <summary>
	/// Escape or the Menu key closes the panel only while it is visible.
	/// </summary>
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Menu)) {

			if (visible)
				ButtonCloseClicked ();
		}
		checkLoggedGames ();
	}

	List<FBprofile> populateDebug ()
	{
		List<FBprofile> l = new List<FBprofile> ();
		for (int i = 0; i < 5; i++) {
			FBprofile p = new FBprofile (true);
			p.id = (111 + i).ToString ();
			p.name = "ñorder " + i;
			p.score = (100 * i).ToString ();
			p.rank = 5 - i;
			p.picture = string.Empty;
			p.scores = new Dictionary<int, string> ();
			p.scores.Add (0, (100 * i).ToString ());
			l.Add (p);
		}
		return l;
	}

	private static System.Comparison<FBprofile> cz = null;

	/// <summary>
	/// Rebuilds every row from scratch, so calling it twice leaves one set of rows rather than
	/// duplicates.
	/// </summary>
	void FillRank ()
	{
		if (tutorialGoHome.activeSelf)
			return;

		Debug.Log ("Fill rank");

		for (int i = 0; i < lRank.Count; i++) {
			DestroyImmediate (lRank [i].gameObject);
		}
		if (lRank.Count > 0)
			lRank.Clear ();

		List<FBprofile> profiles = new List<FBprofile> ();


		if (CloudScore.m_FriendScores.Count > 0)
			profiles.AddRange (CloudScore.m_FriendScores);

		if (FacebookCore.GetInstance () != null && FacebookCore.GetInstance ().me != null) {
	
			// A stored score under key 0 that beats the local high score replaces it; int.Parse
			// throws if that string is not numeric.
			if (FacebookCore.GetInstance ().me.scores.ContainsKey (0) && int.Parse (FacebookCore.GetInstance ().me.scores [0]) > GlobalData.highScore) {
				GlobalData.highScore = int.Parse (FacebookCore.GetInstance ().me.scores [0]);
			}
			profiles.Add (FacebookCore.GetInstance ().me);
		}

		if (profiles.Count == 0)
			return;

		// Each profile's score is set from scores[0], or "0" when the key is missing, so the sort
		// below can parse every entry.
		foreach (FBprofile fb in profiles) {
			if (fb.scores.ContainsKey (0)) {
				fb.score = fb.scores [0];
			} else {
				fb.score = "0";
			}

		}

		// Sorts in descending order: scores 300, 1200, 50 become 1200, 300, 50, and row j gets
		// rank label j + 1.
		profiles.Sort (delegate (FBprofile s1, FBprofile s2) {
			return int.Parse (s2.score).CompareTo (int.Parse (s1.score));
		}
		);

		for (int j = 0; j < profiles.Count; j++) {
			GameObject row = (GameObject)Instantiate (prefab, Vector3.zero, Quaternion.identity);
			row.transform.parent = table.transform;
	
			row.transform.localScale = Vector3.one;
			Vector3 pos = row.transform.localPosition;
			pos.z = 0;
			row.transform.localPosition = pos;
	
			row.name = j.ToString ();
			UIScorePlayerView s = row.GetComponent<UIScorePlayerView> ();
			UISprite sp = row.GetComponent<UISprite> ();

			// Width is the panel width floored, and height keeps the sprite's aspect ratio: a
			// width of 640 with aspect 4 gives 160. Alpha 0 keeps the row hidden until
			// SetRankVisible runs.
			sp.width = Mathf.FloorToInt (myPanel.width);
			sp.height = Mathf.FloorToInt (sp.width / sp.aspectRatio);
			sp.alpha = 0;

			string rank = (j + 1).ToString ();
			string name = profiles [j].name;


			// Names longer than 10 characters keep their first 7 plus "...", so "Alexandrina"
			// becomes "Alexand..."; names of 8 to 10 characters stay whole.
			if (name.Length > 10)
				name = name.Substring (0, 7) + "...";

			string score = string.Empty;

			if (profiles [j].scores.ContainsKey (0)) {
				score = LocaleManager.formatNumber (int.Parse (profiles [j].scores [0]));
			}
			string extrasprite = "noProfileImg_icon";

			string tweet = string.Empty;

			// The player's own row is found by matching ids, so it gets the ME background wherever
			// it sorts.
			bool isMe = false;
			if (FacebookCore.GetInstance ().me != null) {
				isMe = (profiles [j].id == FacebookCore.GetInstance ().me.id);
			}

			if (isMe) {
				s.Fill (rank, null, name, score, UIScorePlayerView.BG_TYPE.ME, extrasprite, tweet);
			} else {
				// Rows other than the player's own alternate background by position, starting with
				// C1 at rank 1.
				s.Fill (rank, null, name, score, (j % 2 == 0 ? UIScorePlayerView.BG_TYPE.C1 : UIScorePlayerView.BG_TYPE.C2), extrasprite, tweet);
			}

			lRank.Add (s);
	

			// The row index travels as the callback's data string because the image can arrive
			// after later rows are added or after the list is rebuilt; the check drops images for
			// rows that no longer exist or were replaced by a rebuild.
			SocialUtil.GetInstance ().FetchImageFromURLAsync (profiles [j].picture, delegate(Texture2D theTexture, string data) {
				int index = int.Parse (data);
				if (lRank.Count > 0) {
					if (index >= 0 && index < lRank.Count && lRank [index] == s)
						lRank [index].textureFace.mainTexture = theTexture;
				}
			}, j.ToString ());

		}
		// Shifts the table left by half the panel width, truncated by the int cast: a width of 641
		// gives -320. Reposition lays out the rows, and SetRankVisible shows them 0.2 seconds
		// later.
		Vector3 p = table.transform.localPosition;
		p.x = (int)(-myPanel.width / 2.0f);
	
		table.transform.localPosition = p;
		table.Reposition ();
		Invoke ("SetRankVisible", 0.2f);
	}

	/// <summary>
	/// Makes every row in lRank at the time of the call opaque.
	/// </summary>
	void SetRankVisible ()
	{
		for (int i = 0; i < lRank.Count; i++) {
			lRank [i].gameObject.GetComponent<UISprite> ().alpha = 1;
		}
	}


	/// <summary>
	/// Hides the login screen and shows the connecting status while the asynchronous login runs.
	/// </summary>
	public void FacebookLoginClicked ()
	{
		loadingGO.SetActive (true);
		labelInfoStatus.gameObject.SetActive (true);
		labelInfoStatus.text = LocaleManager.getLiteral ("score_connecting_to_fb_status");
		wLoginScreen.gameObject.SetActive (false);
		goScreenInvite.SetActive (false);

		mobileIntegration.trackEvent ("Social", "Conectar", "Social-Conectar-Score", 6000);


		FacebookCore.GetInstance ().Login ("user_friends", delegate(bool result) {

			if (result) {
				labelInfoStatus.text = LocaleManager.getLiteral ("score_loading_scores_status");

				// The GIVEN_CUPS_FOR_LOGIN_FB key limits the 10-cup award to once while the key
				// stays set to 1.
				if (Keys.GetInt ("GIVEN_CUPS_FOR_LOGIN_FB", 0) == 0) {
					GlobalData.AwardCups (10);
					globalUI.uiComon.ShowCupsAward (10);
					Keys.SetInt ("GIVEN_CUPS_FOR_LOGIN_FB", 1);
				
					mobileIntegration.trackEvent ("Trofeos Recibidos", "Social Conectar", "TrofeosRecibidos-Social-Score-Conectar-Facebook", 10);
				}
				labelCups.text = LocaleManager.formatNumber (GlobalData.totalCups);

				// The local high score is sent before friend scores are loaded so the player's own
				// entry is current in the list; if sending or loading fails, Reset loads the scores
				// again and shows the error when that fails too.
				CloudScore.GetInstance ().SendScore (GlobalData.highScore, 0, delegate(bool sendOk) {
					if (sendOk) {

					
						CloudScore.GetInstance ().LoadFriendScores (FacebookCore.GetInstance ().GetFriendIDList (), 0, delegate(bool loadOk) {
							if (loadOk) {
								loadingGO.SetActive (false);
								labelInfoStatus.gameObject.SetActive (false);
								buttonInvite.SetActive (true);

								if (CloudScore.m_FriendScores.Count > 0) {
									goScreenInvite.SetActive (false);
									FillRank ();
								
								} else {
									goScreenInvite.SetActive (true);
								}

							} else {
								Reset ();
							}

						}); 

			
					} else {
						Reset ();
					}

				}); 


			} else {
				// After a failed login, Reset runs 5 seconds later and shows the login screen
				// again if the player is still not logged in.
				loadingGO.SetActive (false);
				labelInfoStatus.gameObject.SetActive (true);
				labelInfoStatus.text = LocaleManager.getLiteral ("score_login_status_failed");
				Invoke ("Reset", 5.0f);

			}
		});
	}

 
	/// <summary>
	/// Invite is reached through a FacebookRunner cast, so the Facebook instance must be of that
	/// type.
	/// </summary>
	public void ButtonFaceBookInvite ()
	{

		mobileIntegration.trackEvent ("Social", "Invitar", "Social-Invitar-Score", 400);



		(FacebookCore.GetInstance () as FacebookRunner).Invite ();
	}

	public void ButtonGooglePlusLogin ()
	{
		mobileIntegration.signInGames ();
	}

	public void ButtonGooglePlusShowRank ()
	{
		mobileIntegration.showLeaderboardsGames ("YOUR_LEADERBOARD_ID");
	}

	/// <summary>
	/// Activates the splash, loads the Game scene, switches the UI state and adds one to
	/// NUMBER_GAMES_PLAYED in PlayerPrefs on each click.
	/// </summary>
	public void ButtonPlayClicked ()
	{
		GlobalData.activateSplash ();


		GlobalData.pantallaActual = UI.STATE.GAME;
		Application.LoadLevel ("Game");

		GlobalData.ui.SetState (UI.STATE.GAME, 3.5f, 0.0f, 0.2f);

		int games = PlayerPrefs.GetInt ("NUMBER_GAMES_PLAYED", 0);
		games++;
		PlayerPrefs.SetInt ("NUMBER_GAMES_PLAYED", games);
	}

	/// <summary>
	/// The visibility check makes repeated close requests, such as key presses from Update, do
	/// nothing once the panel is hidden.
	/// </summary>
	public void ButtonCloseClicked ()
	{
		if (!visible)
			return;

		globalUI.SetState (UI.STATE.HOME, 0f, 0, 0.1f);
	}
}
