/*
 * Runs the main menu. Start gives 200 starting cash on first launch, shows a banner and preloads
 * interstitial ads. Update shows the remove-ads option only when 100 diamonds are held and ads are
 * not removed yet. The dialogue handlers hide or restore the same menu buttons when a dialogue
 * opens or closes, and the remaining buttons load scenes, open external links or quit.
 */
using UnityEngine;
using UnityEngine.UI;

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

    private bool exitActive;

	AudioSource audioSource;	
	public AudioClip buttonSound;
	public bool shouldShowAdOnMainMenu;
	public Text appID;
	public Text appSignature;

	public TextMesh RemoveAdText;

	// Use this for initialization
	void Start () {

		// Initializer of game start
		if (PlayerPrefs.GetInt("InitialState") == 0) {
			// InitialState reads 0 only before this runs, so the 200 starting cash is given once
			// per install.
			PlayerPrefs.SetInt ("CashPref", 200);
			PlayerPrefs.SetInt ("InitialState",1);
		}

		exitActive = false;

		if (GetComponent<AudioSource> ()) {			
			audioSource = GetComponent<AudioSource> ();
		}

		MoPubAds.initBanner (MoPubAds._bannerAdUnitId, MoPubAdPosition.TopLeft);
		MoPubAds.showBanner();
		// Preloads the interstitials that the gameplay, selection and exit screens show later.
		MoPubAds.loadAd (MoPubAds._interstitialOnGpEndId);
		MoPubAds.loadAd (MoPubAds._interstitialOnSelectionId);
		MoPubAds.loadAd (MoPubAds._interstitialOnExit);

		if (shouldShowAdOnMainMenu) 
		{
			MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);
		}

	}


	void Update()
	{
		if (PlayerPrefs.GetInt ("AdsRemoved") == 1) {
			RemoveAdText.text = "Ads are removed";
			removeAdsYesBtn.SetActive(false);
		}

		// This if/else decides the button each frame: shown only with at least 100 diamonds and
		// ads not removed.
		if (PlayerPrefs.GetInt ("Diamonds") >= 100 && PlayerPrefs.GetInt ("AdsRemoved") != 1) {
			removeAdsYesBtn.SetActive(true);
		}
		else {
			removeAdsYesBtn.SetActive(false);
		}
	}

	public void feedback()
	{
		audioSource.PlayOneShot (buttonSound);
	}

	public void begin()
	{
		audioSource.PlayOneShot (buttonSound);
		Application.LoadLevel("levelSelection");
	}

	public void btn_play()
	{
		audioSource.PlayOneShot (buttonSound);
		Application.LoadLevel(Application.loadedLevel + 1);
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
        exitDialogue.SetActive(false);
			play.SetActive (true);
			feedback_btn.SetActive (true);
			moreapps.SetActive (true);
    }

    public void ExitDialog()
    {
		audioSource.PlayOneShot (buttonSound);
        exitActive = true;
        exitDialogue.SetActive (true);
		play.SetActive (false);
		feedback_btn.SetActive (false);
		moreapps.SetActive (false);
		MoPubAds.showAd (MoPubAds._interstitialOnExit);
    }
	public void RateUsLink()
	{
		audioSource.PlayOneShot (buttonSound);

		ZaldeVexUtils.rateUsLink ();
	}

	public void more_apps()
	{
		audioSource.PlayOneShot (buttonSound);
		ZaldeVexUtils.moreAppsLink ();
	}

    public void btn_yes()
    {
		audioSource.PlayOneShot (buttonSound);
        Application.Quit();
	}

	/// <summary>
	/// Spends 100 diamonds, marks ads as removed, closes the dialogue and brings back the buttons
	/// that removeAds hid.
	/// </summary>
	public void RemoveAdYes()
	{
		audioSource.PlayOneShot (buttonSound);
		PlayerPrefs.SetInt ("Diamonds", PlayerPrefs.GetInt ("Diamonds") -100);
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
		removeAdsDialogue.SetActive(false);
		play.SetActive (true);
		feedback_btn.SetActive (true);
		moreapps.SetActive (true);
		removeAdsBtn.SetActive (true);
	}
}
