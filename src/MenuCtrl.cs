/*
 * Drives the main menu scene, where it keeps the star balance in EncryptedPlayerPrefs, shows the
 * ad banner, and routes buttons to the tutorial, stage, single and multiplayer scenes. Start must
 * run first because it sets the EncryptedPlayerPrefs keys that every later read and write depends
 * on. Star checks gate each paid mode: stage play needs at least 1 star, and multiplayer spends
 * 10. The Escape key closes the topmost known popup, and pausing the app reloads this scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class MenuCtrl : MonoBehaviour
{
	public GameObject singleBtn;
	public GameObject multiBtn;
	public GameObject stageBtn;
	public GameObject rankBtn;
	public GameObject mult1Btn;
	public GameObject mult2Btn;
	public GameObject popup;
	public GameObject Pref;
	public GameObject Record;
	public GameObject MakeID;

	public InputField Input_ID;
	public Text noRecord;
	public Text win;
	public Text lose;
	public Text userIDtxt;
	public Text userClass;

	public Text startxt;
	public Text popupstartxt;

	/// <summary>
	/// Static, so the win and loss counts read by ShowRecord or LoadMultiGame outlive scene
	/// reloads.
	/// </summary>
	public static int user_win = 0;
	public static int user_lose = 0;

	public GameObject popupinternet;
	public GameObject popupmult;
	public GameObject popupstar;
	public GameObject popupshop;

	AudioSource sfx;
	/// <summary>
	/// 0 after the menu starts, then 1 or 2 depending on which multiplayer scene was loaded.
	/// </summary>
	public static int multmode;

	public BannerView bannerView;
	public InterstitialAd interstitial;

	public GameObject popuptutorial;

	public bool bPaused;

	public static MenuCtrl instance;
	
	void Awake()
	{
		MenuCtrl.instance = this;
	}

	void Start ()
	{
		// These keys must be set before any EncryptedPlayerPrefs call below.
		EncryptedPlayerPrefs.keys = new string[5];
		EncryptedPlayerPrefs.keys [0] = "KEY_PLACEHOLDER_0";
		EncryptedPlayerPrefs.keys [1] = "KEY_PLACEHOLDER_1";
		EncryptedPlayerPrefs.keys [2] = "KEY_PLACEHOLDER_2";
		EncryptedPlayerPrefs.keys [3] = "KEY_PLACEHOLDER_3";
		EncryptedPlayerPrefs.keys [4] = "KEY_PLACEHOLDER_4";

		int firstscene = EncryptedPlayerPrefs.GetInt ("LANG", 0);
		int tuto = EncryptedPlayerPrefs.GetInt ("TUTO", 0);

		// Start continues after LoadLevel because nothing returns here, so the banner, stars and
		// Photon disconnect still run this frame.
		if (firstscene == 0 || tuto < 10){
			if(tuto<10){
				EncryptedPlayerPrefs.SetInt("LANG",0);
			
				EncryptedPlayerPrefs.SetInt("TUTO",0);
			}
			Application.LoadLevel("TutorialScene");
		}

		bPaused = false;
		
		bannerView = new BannerView("AD_UNIT_ID_PLACEHOLDER", AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest req = new AdRequest.Builder().Build();
		bannerView.LoadAd(req);
		bannerView.Show();

		int firstcheck = EncryptedPlayerPrefs.GetInt ("FIRST", 0);

		// Grants 50 stars once. The FIRST flag stops later launches from granting them again.
		if (firstcheck == 0) {
			EncryptedPlayerPrefs.SetInt ("STAR", 50);
			EncryptedPlayerPrefs.SetInt ("FIRST", 1);
		}

		startxt.text = ""+EncryptedPlayerPrefs.GetInt("STAR",0);


		if (PhotonNetwork.connected) {
			PhotonNetwork.Disconnect ();
		}

		Debug.Log("Start");

		sfx = GetComponent<AudioSource>();

		int star = EncryptedPlayerPrefs.GetInt("STAR", 0);

		// firstscene is the stored LANG value, and 2 switches the popup prompt to the Korean text.
		if (star <= 0) {
			if(firstscene==2){
				popupstartxt.text = "별을 모두 소모하였습니다\n충전하시겠어요?";
			}
			popupstar.SetActive (true);
		}

		multmode = 0;
	}

	public void SetStarTxt(){
		startxt.text = ""+EncryptedPlayerPrefs.GetInt("STAR",0);
	}

	public void ShopOpen(){		
		popupshop.SetActive (true);
	}

	public void RankOpen(){

		if (GPGSCtrl.instance.isLogin) {
			Social.ShowLeaderboardUI ();
		}
	}

	public void QuestOpen(){
		if (GPGSCtrl.instance.isLogin) {
			Social.ShowAchievementsUI ();
		}
	}

	/// <summary>
	/// Both pausing and resuming with bPaused set reload the menu, which drops any Photon session.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if (pause) {
			// Application paused !!

			bPaused = true;

			if (PhotonNetwork.connected) {
				PhotonNetwork.Disconnect();
			}
			
			Application.LoadLevel("MenuScene");
			
		} else if(bPaused){
			// Application resumed !!
			
			bPaused = false;
			Application.LoadLevel("MenuScene");
		}
	}

	// Start makes a new banner each time the menu loads, so leaving the menu releases this one.
	void OnDestroy(){
		bannerView.Destroy();
	}

	IEnumerator InternetFail(){
		popupinternet.SetActive (true);

		yield return new WaitForSeconds (2.0f);

		popupinternet.SetActive (false);
	}

	public void ClickSound(){
		sfx.Play();
	}

	public void InputID(){
		// The ID is kept on the PlayPrefCtrl component and also saved under USERID.
		Pref.GetComponent<PlayPrefCtrl>().user_id = Input_ID.text;

		EncryptedPlayerPrefs.SetString ("USERID", Pref.GetComponent<PlayPrefCtrl>().user_id);
		
		MakeID.SetActive (false);
	}

	public void ShowRecord(){

		// Only the literal "Default" counts as no ID here, and an empty ID still shows the record.
		if (Pref.GetComponent<PlayPrefCtrl> ().user_id.Equals ("Default")) {
			Debug.Log ("Default");
			noRecord.gameObject.SetActive (true);
		} else {
		
			user_win = EncryptedPlayerPrefs.GetInt("WIN", 0);
			user_lose = EncryptedPlayerPrefs.GetInt("LOSE", 0);
			
			win.text = ""+user_win;
			lose.text = ""+user_lose;
			Record.SetActive (true);
		}
	}

	void FixedUpdate(){
		// Inside FixedUpdate, Time.deltaTime gives the fixed timestep, so the shared cooldown
		// counts down in real seconds.
		if (CoolTimeButton.leftTime > 0) {
			CoolTimeButton.leftTime -= Time.deltaTime;
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
		
			// Closes only the first active popup in this order. With none open, Escape shows the
			// popup object.
			if(MakeID.active){
				MakeID.SetActive(false);
			}else if(popupmult.active){
				popupmult.SetActive(false);
			}else if(popuptutorial.active){
				popuptutorial.SetActive(false);
			}else if(popupstar.active){
				popupstar.SetActive(false);
			}else if(popupshop.active){
				popupshop.SetActive(false);
			}else{
				popup.SetActive (true);
			}
		}
	}

	public void BuyStar(){
		popupshop.SetActive (true);
	}

	public void MultiPlay(){

		int star = EncryptedPlayerPrefs.GetInt("STAR", 0);

		// Stars are checked against 10, then 10 are deducted. For example, 25 stars leaves 15,
		// which is saved and shown before MultiScene2 loads.
		if (star < 10) {
			popupmult.SetActive(false);
			popupstar.SetActive (true);
		} else {

			popupmult.SetActive(false);
			
			star -= 10;
			EncryptedPlayerPrefs.SetInt("STAR", star);
			
			startxt.text = ""+star;
				
			Multmode2 ();
		}

	}

	public void Multmode1(){

		multmode = 1;

		Application.LoadLevel("MultiScene");
	}

	public void Multmode2(){

		multmode = 2;

		Application.LoadLevel("MultiScene2");
	}

	public void LoadStage(){
		
		// With no network, a popup shows for 2 seconds and no stars are checked.
		if(Application.internetReachability.ToString().Equals(NetworkReachability.NotReachable.ToString())){
			StartCoroutine(InternetFail());
		}else{

			int star = EncryptedPlayerPrefs.GetInt("STAR", 0);
			
			if(star <= 0){
				popupstar.SetActive(true);
			}else{
				Application.LoadLevel("StageScene");
			}
		
		}
	}

	public void LoadStarScene(){
		Application.LoadLevel ("StarScene");
	}
	
	public void SinglePlay(){
		singleBtn.SetActive (false);
		stageBtn.SetActive (true);
		rankBtn.SetActive (true);
	}

	public void LoadMultiGame(){

		if(Application.internetReachability.ToString().Equals(NetworkReachability.NotReachable.ToString())){
			StartCoroutine(InternetFail());
		}else{

			int star = EncryptedPlayerPrefs.GetInt("STAR", 0);

			if(star < 10){
				popupstar.SetActive(true);
			}else{

				// An ID that is missing or "Default" opens MakeID first, and InputID saves the one
				// entered. The player then has to tap again.
				if (Pref.GetComponent<PlayPrefCtrl> ().user_id.Equals ("Default") || Pref.GetComponent<PlayPrefCtrl> ().user_id.Equals (string.Empty)) {
					Debug.Log ("Default");
					MakeID.SetActive (true);
				} else {
				
					user_win = EncryptedPlayerPrefs.GetInt("WIN", 0);
					user_lose = EncryptedPlayerPrefs.GetInt("LOSE", 0);

					// For example, 7 wins and 3 losses give 0.7, which is A class, and 5 and 5
					// give 0.5, which is B. With no games, 0/0 gives NaN, no branch matches, and
					// any earlier CLASS stays.
					float rate = (float)user_win / (user_win + user_lose);

					if(rate >= 0.7f){
						EncryptedPlayerPrefs.SetString("CLASS","A class");
					}else if(rate < 0.7f && rate >= 0.5){
						EncryptedPlayerPrefs.SetString("CLASS","B class");
					}else if(rate < 0.5){
						EncryptedPlayerPrefs.SetString("CLASS","C class");
					}

					win.text = ""+user_win;
					lose.text = ""+user_lose;

					userIDtxt.text = EncryptedPlayerPrefs.GetString("USERID","ID");
					userClass.text = EncryptedPlayerPrefs.GetString("CLASS","C class");
			
					popupmult.SetActive (true);
				}
			}
		}
	}

	/// <summary>
	/// Works like MultiPlay but does not close popupmult.
	/// </summary>
	public void EnterMult(){

		int star = EncryptedPlayerPrefs.GetInt("STAR", 0);
		
		if (star < 10) {
			popupstar.SetActive (true);
		} else {
		
			star -= 10;
			EncryptedPlayerPrefs.SetInt("STAR", star);
			
			startxt.text = ""+star;
			
			Multmode2 ();
		}
	}

	public void LoadSingleGame(){

		// Sets StageCtrl.stage to 1000 before SingleScene loads.
		StageCtrl.stage = 1000;

		Application.LoadLevel("SingleScene");
	}
}
