/*
 * Runs the main menu. Awake prepares the banner and preloads three interstitial ads. Start shows
 * the banner, shows the end-of-game interstitial when the player returns from play, and seeds 200
 * starting cash on first launch. The buttons switch between the main button set and the exit and
 * remove-ads dialogs, and each plays a click sound first; Escape opens the exit dialog only while
 * it isn't already open.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	public GameObject exitDialogue;
	public GameObject StartInsDialogue;
	public GameObject MainMenuDialogue;
	public GameObject removeAdsDialogue;
	public GameObject play;
	public GameObject feedback_btn;
	public GameObject moreapps;
	public GameObject removeAdsYesBtn;
	public GameObject removeAdsBtn;
	public GameObject exitBtn;
	bool exitActive;
	AudioSource audioSource;
	public AudioClip buttonSound;
	public bool showID;

	public UnityEngine.UI.Text appID;
	public UnityEngine.UI.Text appSignature;

	public TextMesh RemoveAdText;
	/// <summary>
	/// Static, so it survives scene loads; btn_play sets it so that the next menu visit shows the
	/// end-of-game ad.
	/// </summary>
	static bool isBackToMainMenu = false;

	void Awake()
	{
		MoPubAds.initBanner(MoPubAds._bannerAdUnitId, MoPubAdPosition.TopLeft);

		MoPubAds.loadAd (MoPubAds._interstitialOnGpEndId);
		MoPubAds.loadAd (MoPubAds._interstitialOnExit);
		MoPubAds.loadAd (MoPubAds._interstitialOnSelectionId);
	}
	
	// Use this for initialization
	void Start () {

		MoPubAds.showBanner();

		if(isBackToMainMenu)
		{
			MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);
		}

		// PlayerPrefs returns 0 for a missing key, so this runs only on first launch and then sets
		// InitialState so it won't run again.
		if (PlayerPrefs.GetInt ("InitialState") == 0) 
		{
			PlayerPrefs.SetInt ("CashPref", 200);
			PlayerPrefs.SetInt ("InitialState", 1);
		}

		exitActive = false;
		if (GetComponent<AudioSource> ()) {
			audioSource = GetComponent<AudioSource> ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape) && !exitActive) {
			Exit ();	
		}

	}
	public void Exit()
	{
		// Blocks further Escape presses from reopening the dialog and showing the ad again, until
		// btn_no clears it.
		exitActive = true;
		MoPubAds.showAd (MoPubAds._interstitialOnExit);
		exitBtn.SetActive (false);
		exitDialogue.SetActive (true);
		play.SetActive (false);
		feedback_btn.SetActive (false);
		moreapps.SetActive (false);
		removeAdsBtn.SetActive (false);
	}
	public void feedback()
	{
		// audioSource is set only when this object has an AudioSource, and every button handler
		// uses it.
		audioSource.PlayOneShot (buttonSound);
		AGameUtils.SendFeedbackMail ();
			
	}
	public void begin()
	{
		audioSource.PlayOneShot (buttonSound);
		Application.LoadLevel ("levelSelection");
	}
	public void btn_play()
	{
		isBackToMainMenu = true;
		audioSource.PlayOneShot (buttonSound);
		// Loads the next scene in build order after this one.
		Application.LoadLevel (Application.loadedLevel + 1);
	}
	public void removeAds()
	{
		audioSource.PlayOneShot (buttonSound);
		play.SetActive (false);
		feedback_btn.SetActive (false);
		moreapps.SetActive (false);
		removeAdsBtn.SetActive (false);
		removeAdsDialogue.SetActive (true);
	}
	public void btn_no()
	{
		audioSource.PlayOneShot (buttonSound);
		exitActive = false;
		exitBtn.SetActive (true);
		exitDialogue.SetActive (false);
		play.SetActive (true);
		feedback_btn.SetActive (true);
		moreapps.SetActive (true);
		removeAdsBtn.SetActive (true);
	}
	public void more_apps()
	{
		audioSource.PlayOneShot (buttonSound);
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample%20Dev%20House&hl=en");
	}
	public void btn_yes()
	{    
		audioSource.PlayOneShot (buttonSound);
		Application.Quit();		
	}
	public void RemoveAdYes()
	{
		audioSource.PlayOneShot (buttonSound);
		// Spends 100 Diamonds and sets the AdsRemoved flag, then restores the main buttons.
		PlayerPrefs.SetInt ("Diamonds", PlayerPrefs.GetInt ("Diamonds") - 100);
		PlayerPrefs.SetInt ("AdsRemoved", 1);
		removeAdsDialogue.SetActive (false);
		play.SetActive (true);
		feedback_btn.SetActive (true);
		moreapps.SetActive (true);
		removeAdsBtn.SetActive (true);
	}
	public void RemoveAdNo()
	{
		audioSource.PlayOneShot (buttonSound);
		// Hides the dialog and brings back the same four buttons that removeAds hid.
		removeAdsDialogue.SetActive (false);
		play.SetActive (true);
		feedback_btn.SetActive (true);
		moreapps.SetActive (true);
		removeAdsBtn.SetActive (true);
	}
}
