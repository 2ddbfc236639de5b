/*
 * Runs one level from load to result. OnEnable loads the level prefab, the clock counts down, and
 * each frame Update checks for a cleared level, a bus crash or an expired clock. On any of these
 * it shows a loading panel, then one interstitial, then the result, and it adds the earnings to
 * the saved "TotalEarning" value. Pause and the Escape pre-close prompt both set Time.timeScale to
 * 0 and turn off the vehicle's input and audio. A successful AdColony rewarded video can revive a
 * crashed or timed-out level and resets the guards, so the end-of-level sequence can run again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EVP
{
	public class GameManager : MonoBehaviour {
		Text Txt_AdColony, Txt_MoneyInBank;
		int Int_CurrentMoney;

		public static bool videoWatched;

		//Pre-Close game variables...
		public GameObject PanelPreClose;
		bool preClose;

		bool GamePause;
		public static int Score;
		/// <summary>
		/// Static, so the value outlives scene reloads. Start sets it to 250 on every load.
		/// </summary>
		public static float GameTime = 5;
		public Text GameScore,Timer,CurLevel;
		public GameObject PausePanel;
		public Text Mymoney, _City_Dollars, BonusTime, TotalScore;
		int earnings;
		GameObject CurVehicle;
		public GameObject LevelFailed;

		/// <summary>
		/// Counts unscaled seconds from the end of the level, so it keeps moving while
		/// Time.timeScale is 0.
		/// </summary>
		private float AdTimer;
		public GameObject LoadingAdvert;

		/// <summary>
		/// Makes the result and analytics step run once per ending. OnV4VCResult clears it.
		/// </summary>
		bool scoreCount;
		//Time Start
		float StartTime;

		//Only 1 time call
		bool once;
		private void Awake()
		{
			Txt_AdColony = GameObject.Find("Txt_AdColony").GetComponent<Text>();
			// The callbacks are hooked up in Awake, before Start calls AdColony.Configure.
			AdColony.OnVideoFinished = OnVideoFinished;
			AdColony.OnV4VCResult = OnV4VCResult;
		}
		/// <summary>
		/// The level prefab name is built from the level number, so LevelsName 3 loads the resource
		/// "Level3".
		/// </summary>
		private void OnEnable()
		{
			// Load Current Level
			Instantiate(Resources.Load("Level" + LevelsManager.LevelsName));
		}
		// Use this for initialization
		void Start ()
		{
            GameTime = 250;
			PanelPreClose.SetActive (false);

			Time.timeScale = 1f;

			//Initialize AdColony (for revardes video )
            AdColony.Configure("1.0.5", "YOUR_ADCOLONY_APP_ID", new string[] { "YOUR_ADCOLONY_ZONE_ID", "YOUR_ADCOLONY_ZONE_ID_2" });
            Mymoney.text = PlayerPrefs.GetInt("TotalEarning").ToString();
			// Keeps the starting time (250) for Restart.
			StartTime = GameTime;
			Score = 0;
			PausePanel.SetActive(false);
			GamePause = false;
			// Replaces whatever Text was assigned to Timer in the inspector.
			Timer = GameObject.Find ("TimeRemaning").GetComponent<Text> ();

			Screen.sleepTimeout = SleepTimeout.NeverSleep;

			LevelFailed.SetActive(false);
			AdmobManager.instance.RequestInterstitial(false);
			AdmobManager.instance.DestroyBannerAd();
		}
	void Update ()
	{
			_City_Dollars.text = Score.ToString();
			//For Level Completion
			if (ParkingZone.LevelCleared) {
			    // Unlocks the next level. With LevelsName 4 it sets "Level5" to 1, and does so
			    // again on every frame while the level stays cleared.
			    PlayerPrefs.SetInt("Level" + (LevelsManager.LevelsName + 1), 1);
				AdTimer += Time.unscaledDeltaTime;
				if (AdTimer > 1 && AdTimer < 3)
				{
					LoadingAdvert.SetActive(true);
				}

				// AdTimer is advanced twice per frame here, so it runs at double the unscaled
				// rate. The panel shows from about 0.5 s to 1.5 s and the ad window follows.
				AdTimer += Time.unscaledDeltaTime;
				if (AdTimer > 3 && AdTimer < 5 && once==false) {
					LoadingAdvert.SetActive(false);
					AdmobManager.instance.ShowInterstitial ();
					once = true;
				}
				if (scoreCount == false) {
					Debug.Log("Level COmpleted");
					if (GoogleAnalytics.instance) {
						GoogleAnalytics.instance.LogScreen("Level" + LevelsManager.LevelsName + "Completed");
						print ("Level" + LevelsManager.LevelsName + " Completed");
					}
					scoreCount = true;
                    // The bonus is a third of the remaining seconds. With GameTime 120.6 and Score
                    // 15, the bonus is 40 and the total is (int)(40.2 + 15) = 55.
                    BonusTime.text = ((int) (GameTime / 3)).ToString();
					TotalScore.text = ((int)(GameTime/3 + Score)).ToString();
					GameScore.text = Score.ToString();
					earnings = PlayerPrefs.GetInt("TotalEarning") + (int)(GameTime/3 + Score);
					PlayerPrefs.SetInt("TotalEarning", earnings);
				}
			} else {
				// Uses scaled time, so the clock stops while paused. It runs only while the level
				// is not cleared, even after a crash, and can go below zero.
				GameTime -= Time.deltaTime;
				// Escape toggles the quit prompt only during live play: time left, level not
				// cleared, not paused and not crashed.
				if (Input.GetKeyDown(KeyCode.Escape) && GameTime > 0 && ParkingZone.LevelCleared == false && GamePause == false && BusCollisionCheck.BusCrashed == false) {
					preClose = !preClose;
					if (preClose) {
						Time.timeScale = 0f;
						PanelPreClose.SetActive (true);
					}
					else {
						Time.timeScale = 1f;
						PanelPreClose.SetActive (false);
					}
				}
			}
			CurLevel.text = "Level " + LevelsManager.LevelsName.ToString();
			Timer.text = ((int)GameTime).ToString ();

			if (BusCollisionCheck.BusCrashed) {
				AdTimer += Time.unscaledDeltaTime;
				if (AdTimer > 1 && AdTimer < 3)
				{
					LoadingAdvert.SetActive(true);
				}

				AdTimer += Time.unscaledDeltaTime;
				if (AdTimer > 3 && AdTimer < 5 && once==false) { 
					LoadingAdvert.SetActive(false);
					AdmobManager.instance.ShowInterstitial ();
					once = true;
				}
				LevelFailed.SetActive (true);
				// CurVehicle holds the object found by the lookup further down in the previous
				// frame.
				CurVehicle.GetComponent<VehicleStandardInput> ().enabled = false;
				CurVehicle.GetComponent<VehicleAudio> ().enabled = false;
				if (scoreCount == false) {
					if (GoogleAnalytics.instance) {
						GoogleAnalytics.instance.LogScreen("Level" + LevelsManager.LevelsName  + "Failed!");
						scoreCount = true;
					}
				}
                CurVehicle.GetComponent<RigidbodyPause> ().pause = true;
			}

			//When Tima Ends
			if (GameTime < 0) {
				// AdTimer is advanced once per frame in this branch, so the panel shows between 1
				// s and 3 s and the ad can show between 3 s and 5 s.
				AdTimer += Time.unscaledDeltaTime;
				if (AdTimer > 1 && AdTimer < 3)
				{
					LoadingAdvert.SetActive(true);
				}

				if (AdTimer > 3 && AdTimer < 5 && once==false) {
					LoadingAdvert.SetActive(false);
					AdmobManager.instance.ShowInterstitial ();
					once = true;
				}
				LevelFailed.SetActive (true);
				CurVehicle.GetComponent<VehicleStandardInput> ().enabled = false;
				CurVehicle.GetComponent<VehicleAudio> ().enabled = false;

				if (scoreCount == false) {
					if (GoogleAnalytics.instance) {
						GoogleAnalytics.instance.LogScreen("Level" + LevelsManager.LevelsName + "Failed!");
						scoreCount = true;
					}
					CurVehicle.GetComponent<RigidbodyPause> ().pause = true;
				}
			    LevelFailed.SetActive(true);

			}

			//When Game Pause Or Pre Close
			if (GamePause == true || preClose == true) {
				// Looks up the vehicle by VehicleManager.VName on every frame.
				CurVehicle = GameObject.Find (VehicleManager.VName);
				CurVehicle.GetComponent<VehicleStandardInput> ().enabled = false;
				CurVehicle.GetComponent<VehicleAudio> ().enabled = false;
			} else {
				CurVehicle = GameObject.Find (VehicleManager.VName);
				// A crashed vehicle's input stays off until a revive clears BusCrashed.
				if (BusCollisionCheck.BusCrashed == false) {
					CurVehicle.GetComponent<VehicleStandardInput> ().enabled = true;
					CurVehicle.GetComponent<VehicleAudio> ().enabled = true;
				}
			}

			//When Game Is Paused
			if (GamePause == true && preClose == false) {
				// The panel is shown only for a plain pause. After time runs out the panel is left
				// as it was.
				Time.timeScale = 0.0f;
				PausePanel.SetActive (true);
			} else if (GameTime > 0) {
				PausePanel.SetActive(false);
			}
	}
	public void EixtGame()
	{
		if(GoogleAnalytics.instance){
			GoogleAnalytics.instance.LogScreen("Quit - Yes");
		}
		Application.Quit ();
	}
	/// <summary>
	/// Has the same effect as pressing Escape a second time: it closes the prompt and resumes time.
	/// </summary>
	public void BackToGame()
	{
		if(GoogleAnalytics.instance){
			GoogleAnalytics.instance.LogScreen("Quit - No");
		}
		PanelPreClose.SetActive (false);
		preClose = false;
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Only toggles the flag and the time scale. Update shows or hides PausePanel on the next
	/// frame.
	/// </summary>
	public void PauseMenu()
	{
		if (ParkingZone.LevelCleared == false && GameTime > 0 && preClose == false) {
			GamePause = !GamePause;
			if (GamePause) {
				Time.timeScale = 0f;
			} else {
				Time.timeScale = 1f;
			}
		}
	}
	public void LoadUrl(string url)
	{
		if(GoogleAnalytics.instance){
			GoogleAnalytics.instance.LogScreen("Rate Us");
		}
		Application.OpenURL(url);
	}


	public void TimesUp()
	{

	}
	//Load Next Scene 
	public void NextScene()
	{
		Time.timeScale = 1f;
		// The level number wraps after 30, so 29 becomes 30 and 30 becomes 1. Reloading the scene
		// makes OnEnable load the new prefab.
		if (LevelsManager.LevelsName+1 <= 30) {
			LevelsManager.LevelsName ++;
            Application.LoadLevel(Application.loadedLevel);
        } else {
			LevelsManager.LevelsName = 1;
            Application.LoadLevel (Application.loadedLevel);
        }
	}

	public void LoadMoreGames(string Url)
	{
		Application.OpenURL(Url);
	}

	public void LoadScene(string Name)
	{
		// Resets the time scale in case a pause or prompt left it at 0, since that value persists
		// across scene loads.
		Time.timeScale = 1f;
		Application.LoadLevel (Name);
	}

	public void Restart()
	{
		// Returns the static clock to its recorded starting value before the scene reloads.
		GameTime = StartTime;
		Time.timeScale = 1f;
        Application.LoadLevel(Application.loadedLevel);
	}
    public void LoadAgain()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

	public void DoorOpen(){
	}
	/// <summary>
	/// If a video is ready for the zone, it is offered with a popup or shown directly. Otherwise
	/// AdColony is configured again with the fallback IDs and a message is shown.
	/// </summary>
	public void PlayV4VCAd(string zoneID, bool prePopup, bool postPopup)
	{
		if (AdColony.IsV4VCAvailable (zoneID)) 
		{
			Txt_AdColony.text = string.Empty;
			if(prePopup) 
			{       AdColony.OfferV4VC(postPopup, zoneID);}
			else 
			{       AdColony.ShowV4VC(postPopup, zoneID);} 
		}
		else
		{
			AdColony.Configure("1.0.5", "YOUR_ADCOLONY_FALLBACK_APP_ID", new string[] { "YOUR_ADCOLONY_FALLBACK_ZONE_ID" });
			Txt_AdColony.text = "No Video Available";
		}
	}
	void OnV4VCResult(bool success, string name, int amount)
	{
		if (success)
		{
			if(GoogleAnalytics.instance){
				GoogleAnalytics.instance.LogScreen("Video Watched - Save Me");
			}

			// The level goes on: the loading panel, the interstitial and the score run again at its end.
			AdTimer = 0f;
			// Clearing these lets the loading panel, the interstitial and the result run again
			// when the revived level ends.
			once = scoreCount = false;

			if (BusCollisionCheck.BusCrashed) {
				videoWatched = true;
				BusCollisionCheck.BusCrashed = false;
				LevelFailed.SetActive (false);
				CurVehicle.GetComponent<VehicleStandardInput> ().enabled = true;
				CurVehicle.GetComponent<VehicleAudio> ().enabled = true;
				Time.timeScale = 1f;
				CurVehicle.GetComponent<RigidbodyPause> ().pause = false;
			}

			//When Time is Up
			if (GameTime <= 0) {
				// A time-out revive grants 50 more seconds.
				GameTime = 50;
				LevelFailed.SetActive (false);
				CurVehicle.GetComponent<VehicleStandardInput> ().enabled = true;
				CurVehicle.GetComponent<VehicleAudio> ().enabled = true;
				Time.timeScale = 1f;
				CurVehicle.GetComponent<RigidbodyPause> ().pause = false;

			}

			Txt_AdColony.text = string.Empty;
			// The reward amount from the callback is added to the saved total.
			Int_CurrentMoney = PlayerPrefs.GetInt("TotalEarning");
			Int_CurrentMoney += amount;
			PlayerPrefs.SetInt("TotalEarning", Int_CurrentMoney);

		}
		else
		{
			Txt_AdColony.text = "Video Failed...";
		}
	}
	void OnVideoFinished(bool ad_was_shown)
	{
		Txt_AdColony.text = string.Empty;
	}
	//Watch Video Function
	public void WatchVideoFun()
	{
		Debug.Log ("Video Watching Button");
		// Uses the first zone ID, with the pre-popup on and the post-popup off.
		PlayV4VCAd ("YOUR_ADCOLONY_ZONE_ID", true, false);
	}
}
}
