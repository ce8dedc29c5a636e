/*
 * Drives the level select screen, which browses five missions by a static index, levelSelectCount,
 * stepped by the arrow buttons. LevelOpen in PlayerPrefs holds how many missions are unlocked;
 * Awake keeps it between 1 and 5. Each frame Update rebuilds everything from PlayerPrefs: currency
 * labels, which level screen is shown, mission text, lock state and whether the unlock button can
 * be pressed. UnlockLevel spends coins to raise LevelOpen, PlayBtn loads the matching scene, and
 * PurchaseSuccessful credits coins or diamonds after a store purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {
	public bool check;

	public GameObject backBtn;
	public GameObject loading;

	RaycastHit hit;
	public GameObject[] levels;
	public Camera UIcamera;


	AudioSource audioSource;
	public AudioClip buttonSound;

	public static string loadLevel;

	public GameObject leftBtn;
	public GameObject rightBtn;
	public GameObject[] levelScreens;

	/// <summary>
	/// Update enables the collider and hides the sprite on the first levelOpen entries of levels,
	/// so it must not exceed levels.Length.
	/// </summary>
	public int levelOpen;

	/// <summary>
	/// When levelSelectCount equals this, Update hides the right arrow.
	/// </summary>
	public int maxSelectCount;
	/// <summary>
	/// Static, so it survives scene loads; Start sets it back to 0.
	/// </summary>
	public static int levelSelectCount;
		

	public AudioClip bsound;

	public Text missionLabel;

	public Text statement;
	public Text reward;
	public Text lockText;
	public Text levelNoText;
	public Text unlockLevelPrice;

	public TextMesh dianmonds;
	public TextMesh coins;

	public GameObject missionStartBtn;
	public GameObject unLockButton;


	/// <summary>
	/// Only "left" and "right" change the index; any other string just plays the sound. There is no
	/// clamping here; the bounds come from Update hiding the arrow buttons at the ends.
	/// </summary>
	public void SelectionBtn(string direction)
	{
		GetComponent<AudioSource> ().PlayOneShot (buttonSound);
		if (direction == "left") {
			Debug.Log ("pushed");
			levelSelectCount--;
		} 

		else if (direction == "right") {
			levelSelectCount++;
			Debug.Log ("pushed");
		}
	}

	public void BtnCheck()
	{
		Debug.Log ("Btn pressed");
	}

	/// <summary>
	/// Missions start at scene index 3; for example, index 0 loads scene 3. The loading object is
	/// shown before the load begins.
	/// </summary>
	public void PlayBtn()
	{
		GetComponent<AudioSource> ().PlayOneShot (buttonSound);
		loading.SetActive (true);
		Application.LoadLevel (levelSelectCount + 3);
	}

	public void ChangeScene(int sceneNo)
    {
		GetComponent<AudioSource> ().PlayOneShot (buttonSound);
		Application.LoadLevel(sceneNo);
    }

	public void ActivateObject(GameObject active)
	{
		GetComponent<AudioSource> ().PlayOneShot (buttonSound);
		active.SetActive (true);
	}

	public void DeactivateObject(GameObject deActive)
	{
		GetComponent<AudioSource> ().PlayOneShot (buttonSound);
		deActive.SetActive (false);
	}


	/// <summary>
	/// GetInt returns 0 for a missing key, so a first run opens level 1. Values of 6 or more are
	/// capped at 5.
	/// </summary>
	void Awake()
	{
		if (PlayerPrefs.GetInt ("LevelOpen") == 0) {
			PlayerPrefs.SetInt ("LevelOpen", 1);
		}

		if (PlayerPrefs.GetInt ("LevelOpen") >= 6) {
			PlayerPrefs.SetInt ("LevelOpen", 5);
		}
	}

	void Start()
	{
		MoPubAds.showAd (MoPubAds._interstitialOnSelectionId);
		levelSelectCount = 0;
		if (GetComponent<AudioSource> ()) {
			audioSource = GetComponent<AudioSource> ();
		}
	}

	/// <summary>
	/// Sets LevelOpen to the shown level's number, then subtracts that level's price: 500, 600, 700
	/// or 800 coins for levels 2 to 5. Index 0 costs nothing. The balance is not checked here;
	/// Update makes the button pressable only when enough coins are held.
	/// </summary>
	public void UnlockLevel()
	{
		GetComponent<AudioSource> ().PlayOneShot (buttonSound);
		PlayerPrefs.SetInt ("LevelOpen", levelSelectCount + 1);

        if (levelSelectCount + 1 == 2)
        {
			PlayerPrefs.SetInt ("CashPref", PlayerPrefs.GetInt ("CashPref") - 500);
        }
        else if (levelSelectCount + 1 == 3)
        {
			PlayerPrefs.SetInt ("CashPref", PlayerPrefs.GetInt ("CashPref") - 600);
		}
        else if (levelSelectCount + 1 == 4)
        {
			PlayerPrefs.SetInt ("CashPref", PlayerPrefs.GetInt ("CashPref") - 700);
        }
        else if (levelSelectCount + 1 == 5)
        {
			PlayerPrefs.SetInt ("CashPref", PlayerPrefs.GetInt ("CashPref") - 800);
        }
	}

	public void gunSelection()
	{
		Application.LoadLevel (2);
	}

	/// <summary>
	/// PurchaseSuccessful is passed as the callback, so currency is credited only through it.
	/// </summary>
	public void PurchaseYes(string appPurchaseKey)
	{
		InAppBilling.Purchase (appPurchaseKey, PurchaseSuccessful);
	}

	/// <summary>
	/// Two separate if-chains, coins (2000 to 8000) and diamonds (20 to 80), compare ids exactly.
	/// An id that matches neither chain changes nothing.
	/// </summary>
	public void PurchaseSuccessful(string id)
	{
		if(id == "coinpurchase1")
		{
			PlayerPrefs.SetInt ("CashPref", PlayerPrefs.GetInt ("CashPref") + 2000);
		} 
		else if(id == "coinpurchase2")
		{
			PlayerPrefs.SetInt ("CashPref", PlayerPrefs.GetInt ("CashPref") + 4000);
		}
		else if (id == "coinpurchase3")
		{
			PlayerPrefs.SetInt ("CashPref", PlayerPrefs.GetInt ("CashPref") + 6000);
		}
		else if (id == "coinpurchase4")
		{
			PlayerPrefs.SetInt ("CashPref", PlayerPrefs.GetInt ("CashPref") + 8000);
		}

		if (id == "diamondpurchase1") {
			PlayerPrefs.SetInt ("Diamonds", PlayerPrefs.GetInt ("Diamonds") + 20);
		} 
		else if (id == "diamondpurchase2") {
			PlayerPrefs.SetInt ("Diamonds", PlayerPrefs.GetInt ("Diamonds") + 40);
		}
		else if (id == "diamondpurchase3") {
			PlayerPrefs.SetInt ("Diamonds", PlayerPrefs.GetInt ("Diamonds") + 60);
		} else if (id == "diamondPurchase4") {
			PlayerPrefs.SetInt ("Diamonds", PlayerPrefs.GetInt ("Diamonds") + 80);
		}


	}

	void Update()
	{		
		coins.text = "" + PlayerPrefs.GetInt ("CashPref");
		dianmonds.text = "" + PlayerPrefs.GetInt("Diamonds");

		// Only the selected screen stays active. Its unlock button hides once LevelOpen reaches
		// that level's number.
		for (int i = 0; i < levelScreens.Length; i++) {
			if (levelSelectCount == i) {
				levelScreens [i].SetActive (true);
				if (PlayerPrefs.GetInt ("LevelOpen") >= (levelSelectCount + 1)) {
					unLockButton.SetActive (false);
				} else {
					unLockButton.SetActive (true);
				}
			} else if (levelSelectCount != i) {
				levelScreens [i].SetActive (false);
			}
		}	


		// Each branch sets one mission's text. The start button shows when LevelOpen ≥ index + 1.
		// The unlock button works only with enough coins and LevelOpen equal to the index, so
		// levels unlock in order. For example, at index 2 with 650 coins, LevelOpen 2 allows it
		// but LevelOpen 1 does not.
		if (levelSelectCount == 0) {
			levelNoText.text = "[" + (levelSelectCount + 1) + "/5]";
			missionLabel.text = "KILL THE DOUBLE AGENTS";
			statement.text = "We have just found out that two of our undercover agents are working as double agents with the terrorist group. Our mission is to eliminate them before they disclose our top secrets";
			// The reward text is display only; the coins actually paid come from
			// GameSetup.missionReward in the mission scene.
			reward.text = "Mission Reward 100 coins";

			if (PlayerPrefs.GetInt ("LevelOpen") >= 1) {
				missionStartBtn.SetActive (true);				
				lockText.text =	string.Empty;
			} else {
				missionStartBtn.SetActive (false);
				lockText.text = "Locked";
			}
		} else if (levelSelectCount == 1) {
			levelNoText.text = "[" + (levelSelectCount + 1) + "/5]";
			missionLabel.text = "CATCH THE CRIMINAL";
			statement.text = "We just found out that a criminal just robbed a grocery store. Our mission is to take down the thief and don’t let him escape with all the store money";
			reward.text = "Mission Reward 150 coins";


			if (PlayerPrefs.GetInt ("LevelOpen") >= 2) {
				missionStartBtn.SetActive (true);
				lockText.text =	string.Empty;
			} else {
				missionStartBtn.SetActive (false);
				lockText.text = "Locked";
			}

			if (PlayerPrefs.GetInt ("CashPref") >= 500 && PlayerPrefs.GetInt ("LevelOpen") == 1) 
			{
				unLockButton.GetComponent<Button> ().interactable = true;
				unlockLevelPrice.text = "500 coins to unlock level";
			}
			else {
				unLockButton.GetComponent<Button> ().interactable = false;
				unlockLevelPrice.text = "500 coins to unlock level";
			}
		} else if (levelSelectCount == 2) {
			levelNoText.text = "[" + (levelSelectCount + 1) + "/5]";
			missionLabel.text = "KILL THE ASSASSINS";
			statement.text = "We just found out that four assassins are on the rooftop of a building and are randomly shooting at innocent people. Our mission is to eliminate them all";
			reward.text = "Mission Reward 300 coins";


			if (PlayerPrefs.GetInt ("LevelOpen") >= 3) {
				missionStartBtn.SetActive (true);
				lockText.text =	string.Empty;
			} else {
				missionStartBtn.SetActive (false);
				lockText.text = "Locked";
			}

			if (PlayerPrefs.GetInt ("CashPref") >= 600 && PlayerPrefs.GetInt ("LevelOpen") == 2) 
			{
				unLockButton.GetComponent<Button> ().interactable = true;
				unlockLevelPrice.text = "600 coins to unlock level";
			}
			else {
				unLockButton.GetComponent<Button> ().interactable = false;
				unlockLevelPrice.text = "600 coins to unlock level";
			}
		} else if (levelSelectCount == 3) {
			levelNoText.text = "[" + (levelSelectCount + 1) + "/5]";
			missionLabel.text = "ELIMINATE THE THUGS";
			statement.text = "We just found out that 5 thugs are protecting a building from outside where a deal is in process among two gangsters. Our mission is to disrupt the deal and eliminate the thugs";
			reward.text = "Mission Reward 500 coins";


			if (PlayerPrefs.GetInt ("LevelOpen") >= 4) {
				missionStartBtn.SetActive (true);
				lockText.text =	string.Empty;
			} else {
				missionStartBtn.SetActive (false);
				lockText.text = "Locked";
			}

			if (PlayerPrefs.GetInt ("CashPref") >= 700 && PlayerPrefs.GetInt ("LevelOpen") == 3) 
			{
				unLockButton.GetComponent<Button> ().interactable = true;
				unlockLevelPrice.text = "700 coins to unlock level";
			}
			else {
				unLockButton.GetComponent<Button> ().interactable = false;
				unlockLevelPrice.text = "700 coins to unlock level";
			}
		} else if (levelSelectCount == 4) {
			levelNoText.text = "[" + (levelSelectCount + 1) + "/5]";
			missionLabel.text = "HIDDEN ARSENAL";
			statement.text = "7 bandits are protecting a warehouse which contains hidden illegal arsenal. Our mission is to kill the bandits and get inside the warehouse to retrieve the arsenal";
			reward.text = "Mission Reward 700 coins";


			if (PlayerPrefs.GetInt ("LevelOpen") >= 5) {
				missionStartBtn.SetActive (true);
				lockText.text =	string.Empty;
			} else {
				missionStartBtn.SetActive (false);
				lockText.text = "Locked";
			}


			if (PlayerPrefs.GetInt ("CashPref") >= 800 && PlayerPrefs.GetInt ("LevelOpen") == 4) 
			{
				unLockButton.GetComponent<Button> ().interactable = true;
				unlockLevelPrice.text = "800 coins to unlock level";
			}
			else {
				unLockButton.GetComponent<Button> ().interactable = false;
				unlockLevelPrice.text = "800 coins to unlock level";
			}
		}


		if (levelSelectCount == 0) {
			leftBtn.SetActive (false);
		} else {
			leftBtn.SetActive (true);
		}

		if (levelSelectCount == maxSelectCount) {
			rightBtn.SetActive (false);
		} else {
			rightBtn.SetActive (true);
		}


		// Runs every frame, re-enabling colliders and hiding sprites for the first levelOpen
		// entries.
		for (int i = 0; i < levelOpen; i++) {
			levels [i].GetComponent<BoxCollider> ().enabled = true;
			levels [i].GetComponent<SpriteRenderer> ().enabled = false;
		}
	}
}
