// Each test loads scenes through the host's build settings and layouts and drives the scripts
// as the host does (a click calls the method, frames run, a set stands for a gameplay event).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// Console output goes here in every test, so Said can read what the stubs printed.
	/// </summary>
	StringWriter output = new StringWriter ();

	// The game's state is static: each test starts afresh, from the program's start.
	public GameTests ()
	{
		Console.SetOut (output);
		// PlayerPrefs and the game's statics are reset before Host.Start, since Start already runs
		// mainMenu's first frame.
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		Engine.quit = false;
		InAppBilling.paid = false;
		AS_Bullet.isSlowMotion = AS_Bullet.isCivilianKilled = EnemyPlay.isFirstShoot = Gun.Zooming = false;
		GunsSelection.gunSelectCount = MoveTowards.enemyEscapeCount = 0;
		Host.Start ();
	}

	static void Run (params string[] commands)
	{
		foreach (var command in commands) {
			Host.Run (command);
		}
	}

	/// <summary>
	/// Finds inactive objects too, so Shown can report hidden ones. A name that is not in the scene
	/// gives null, and Shown then throws.
	/// </summary>
	static GameObject Get (string name) { return GameObject.scene.Find (o => o.name == name); }

	static bool Shown (string name) { return Get (name).activeSelf; }

	/// <summary>
	/// Reads Text first, then TextMesh. The result is null when the object has neither or its text
	/// is unset.
	/// </summary>
	static string TextOf (string name) { return Get (name).GetComponent<Text> ()?.text ?? Get (name).GetComponent<TextMesh> ()?.text; }

	static int Pref (string key) { return PlayerPrefs.GetInt (key); }

	/// <summary>
	/// Returns everything printed since the last call and empties the buffer, so a later check sees
	/// only new output.
	/// </summary>
	string Said ()
	{
		var said = output.ToString ();
		output.GetStringBuilder ().Clear ();
		return said;
	}

	/// <summary>
	/// Opens mission selection, runs any browsing clicks, opens the chosen mission and dismisses
	/// its statement dialogue.
	/// </summary>
	void StartMission (params string[] selection)
	{
		Run ("begin");
		Run (selection);
		Run ("PlayBtn", "btn_Play");
	}

	[Fact]
	public void FirstStartGivesCoinsOnce ()
	{
		// The constructor's Host.Start already granted 200; a second start does not overwrite a
		// stored 50.
		Assert.Equal (200, Pref ("CashPref"));
		PlayerPrefs.SetInt ("CashPref", 50);
		Host.Start ();
		Assert.Equal (50, Pref ("CashPref"));
	}

	[Fact]
	public void BeginAndPlayOpenMissionSelection ()
	{
		Run ("begin");
		Assert.Equal ("levelSelection", Application.loadedLevelName);
		Run ("ChangeScene 0", "btn_play");
		Assert.Equal ("levelSelection", Application.loadedLevelName);
	}

	[Fact]
	public void ExitDialog ()
	{
		Run ("ExitDialog");
		Assert.True (Shown ("exitDialogue"));
		Assert.False (Shown ("play") || Shown ("feedback_btn") || Shown ("moreapps"));
		// The ad line is printed by the MoPub stub.
		Assert.Contains ("interstitial exit-ad-unit shown", Said ());
		Run ("btn_no");
		Assert.False (Shown ("exitDialogue"));
		Assert.True (Shown ("play") && Shown ("feedback_btn") && Shown ("moreapps"));
		Run ("btn_yes");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void RemoveAds ()
	{
		Run ("removeAds");
		Assert.True (Shown ("removeAdsDialogue"));
		Assert.False (Shown ("removeAdsYesBtn"));
		Run ("RemoveAdNo");
		Assert.False (Shown ("removeAdsDialogue"));
		Assert.True (Shown ("play"));
		PlayerPrefs.SetInt ("Diamonds", 150);
		Run ("removeAds");
		Assert.True (Shown ("removeAdsYesBtn"));
		Run ("RemoveAdYes");
		// With no diamonds the yes button stays hidden. With 150 diamonds, removing ads leaves 50,
		// a cost of 100.
		Assert.Equal (50, Pref ("Diamonds"));
		Assert.Equal ("Ads are removed", TextOf ("RemoveAdText"));
		Assert.False (Shown ("removeAdsYesBtn") || Shown ("removeAdsDialogue"));
		// Clears earlier output so the check below covers only the dialogue, no and begin clicks.
		Said ();
		Run ("ExitDialog", "btn_no", "begin");
		Assert.DoesNotContain ("shown", Said ());
	}

	[Fact]
	public void StorePages ()
	{
		Run ("RateUsLink", "more_apps");
		var said = Said ();
		Assert.Contains ("open URL: market://details?id=com.Company.ProductName", said);
		Assert.Contains ("open URL: market://search?q=pub:DefaultCompany", said);
	}

	[Fact]
	public void MissionBrowsing ()
	{
		Run ("begin");
		// [1/5] is the first mission, open from the start, with no lock text and no left button.
		Assert.Equal ("[1/5]", TextOf ("levelNoText"));
		Assert.Equal ("", TextOf ("lockText"));
		Assert.False (Shown ("leftBtn"));
		Run ("SelectionBtn right");
		Assert.Equal ("[2/5]", TextOf ("levelNoText"));
		Assert.Equal ("CATCH THE CRIMINAL", TextOf ("missionLabel"));
		Assert.StartsWith ("We just found out that a criminal", TextOf ("statement"));
		Assert.Equal ("Mission Reward 150 coins", TextOf ("reward"));
		Assert.Equal ("Locked", TextOf ("lockText"));
		Assert.True (Shown ("levelScreen2") && !Shown ("levelScreen1") && Shown ("leftBtn"));
		Run ("SelectionBtn right", "SelectionBtn right", "SelectionBtn right");
		Assert.Equal ("HIDDEN ARSENAL", TextOf ("missionLabel"));
		Assert.False (Shown ("rightBtn"));
		Run ("SelectionBtn left");
		Assert.Equal ("[4/5]", TextOf ("levelNoText"));
		Assert.True (Shown ("rightBtn"));
	}

	[Fact]
	public void Unlocking ()
	{
		Run ("begin", "SelectionBtn right");
		var unlock = Get ("unLockButton").GetComponent<Button> ();
		Assert.False (unlock.interactable);
		// With 1200 cash the unlock button is interactable on level 2 but not on level 3.
		// Unlocking leaves 700, a cost of 500, and opens level 2.
		PlayerPrefs.SetInt ("CashPref", 1200);
		Run ("SelectionBtn right");
		Assert.False (unlock.interactable);
		Run ("SelectionBtn left");
		Assert.True (unlock.interactable && Shown ("unLockButton"));
		Run ("UnlockLevel");
		Assert.Equal (2, Pref ("LevelOpen"));
		Assert.Equal (700, Pref ("CashPref"));
		Assert.False (Shown ("unLockButton"));
		Assert.True (Shown ("missionStartBtn"));
		Run ("SelectionBtn right");
		Assert.True (unlock.interactable);
	}

	[Fact]
	public void PlayOpensChosenMission ()
	{
		Run ("begin", "SelectionBtn right");
		var loading = Get ("loading");
		Run ("PlayBtn");
		// loading was taken before the click, because the scene load clears the scene list; the
		// old object still reads as active.
		Assert.True (loading.activeSelf);
		Assert.Equal ("level2", Application.loadedLevelName);
	}

	[Fact]
	public void Purchases ()
	{
		Run ("begin", "PurchaseYes coinpurchase1");
		// Unpaid, the purchase adds nothing to the 200 start grant. Once paid, the two purchases
		// bring cash to 4200 and diamonds to 60.
		Assert.Equal (200, Pref ("CashPref"));
		InAppBilling.paid = true;
		Run ("PurchaseYes coinpurchase2", "PurchaseYes diamondpurchase3");
		Assert.Equal (4200, Pref ("CashPref"));
		Assert.Equal (60, Pref ("Diamonds"));
	}

	[Fact]
	public void MissionStart ()
	{
		// gunSelectCount 1 shows gun2, since Objects numbers guns from 1.
		GunsSelection.gunSelectCount = 1;
		Run ("begin", "PlayBtn");
		var player = GameObject.FindWithTag ("Player");
		Assert.True (Shown ("missionStatementDialogue") && Shown ("gun2"));
		Assert.False (Shown ("gun1") || Shown ("gun3") || player.GetComponent<FPSController> ().enabled);
		Run ("btn_Play");
		Assert.False (Shown ("missionStatementDialogue"));
		Assert.True (player.GetComponent<FPSController> ().enabled && player.GetComponent<FPSInputController> ().enabled);
		Assert.True (Shown ("swipeSprite"));
		// wait 2 runs 20 frames, 2 s of game time.
		Run ("wait 2");
		Assert.False (Shown ("swipeSprite"));
	}

	[Fact]
	public void Hud ()
	{
		StartMission ();
		Assert.Equal ("[2/2]", TextOf ("enemyCountText"));
		// 40 of maxHealth 100 gives a fill of 0.4. dieCount 1 of level1's 2 enemies leaves [1/2].
		// Each set also runs one frame.
		Run ("set GameSetup.currentHealth 40", "set GameSetup.dieCount 1", "ShotText Head");
		Assert.Equal (0.4f, Get ("healthProgress").GetComponent<Image> ().fillAmount);
		Assert.Equal ("[1/2]", TextOf ("enemyCountText"));
		Assert.Equal ("Head Shot", TextOf ("GPshotText"));
		Run ("set EnemyPlay.isFirstShoot true");
		Assert.Equal ("CAUTION: Targets knows about your presence !", TextOf ("instructionText"));
		// After one more second the shot text is empty but the caution still shows; the caution
		// clears after the second.
		Run ("wait 1");
		Assert.Equal ("", TextOf ("GPshotText"));
		Assert.NotEqual ("", TextOf ("instructionText"));
		Run ("wait 1");
		Assert.Equal ("", TextOf ("instructionText"));
	}

	[Fact]
	public void PauseAndResume ()
	{
		StartMission ();
		Run ("btn_Pause");
		Assert.True (Shown ("pauseDialogue"));
		Assert.Equal (0, Time.timeScale);
		// Zooming was set while paused, so resuming shows the scope.
		Run ("set Gun.Zooming true", "btn_Resume");
		Assert.False (Shown ("pauseDialogue"));
		Assert.True (Shown ("scopeSprite"));
		Assert.Equal (1, Time.timeScale);
		// While slow motion is on, Escape does not pause.
		Run ("set AS_Bullet.isSlowMotion true", "key Escape");
		Assert.False (Shown ("pauseDialogue"));
		Run ("set AS_Bullet.isSlowMotion false", "key Escape");
		Assert.True (Shown ("pauseDialogue"));
	}

	/// <summary>
	/// Each row gives the expected dialogue, the expected fail text (empty when _failText holds
	/// none) and the events that end the mission.
	/// </summary>
	[Theory]
	[InlineData ("gameOverDialogue", "You are dead!", "set GameSetup.currentHealth 0")]
	[InlineData ("gameOverDialogue", "You have killed an civilian!", "set AS_Bullet.isCivilianKilled true", "set GameSetup.gameOver true")]
	[InlineData ("gameOverDialogue", "The Target has Escaped!", "set MoveTowards.enemyEscapeCount 1")]
	[InlineData ("crashDialogue", "", "set GameSetup.isCrashed true")]
	[InlineData ("timeUpDialogue", "", "set GameSetup.timePassed 0")]
	public void Failure (string dialog, string failText, params string[] events)
	{
		StartMission ();
		Run (events);
		Assert.True (Shown (dialog));
		Assert.Equal (failText, TextOf ("_failText") ?? "");
		Assert.Equal (0, Time.timeScale);
		Assert.Contains ("sound: levelFailed", Said ());
	}

	[Fact]
	public void Success ()
	{
		StartMission ();
		// The set and wait 1.9 run 20 frames, about 2 s, and no reward is paid yet. Two more
		// frames pay level1's reward of 100, taking cash from 200 to 300.
		Run ("set GameSetup.dieCount 2", "wait 1.9");
		Assert.Equal (200, Pref ("CashPref"));
		Run ("wait 0.2");
		Assert.Equal (300, Pref ("CashPref"));
		Assert.True (Shown ("successDialogue"));
		Assert.Equal (2, Pref ("LevelOpen"));
		Assert.Contains ("sound: levelComplete", Said ());
	}

	[Fact]
	public void VehicleFollowsWaypoints ()
	{
		// SelectionBtn right picks level2, one of the two levels laid out with a vehicle.
		StartMission ("SelectionBtn right");
		var vehicle = Get ("vehicle").transform;
		Assert.Equal (Get ("waypoint1").transform, vehicle.lookingAt);
		// count indexes the three waypoints, so count 2 looks at waypoint3. Count 3 runs past the
		// last one, after which the car turns kinematic and success shows within 1.1 s.
		Run ("set LookAtTarget.count 2");
		Assert.Equal (Get ("waypoint3").transform, vehicle.lookingAt);
		Run ("set LookAtTarget.count 3");
		Assert.True (Get ("car").GetComponent<Rigidbody> ().isKinematic);
		Assert.False (Shown ("successDialogue"));
		Run ("wait 1.1");
		Assert.True (Shown ("successDialogue"));
	}

	[Fact]
	public void SceneButtons ()
	{
		// btn_next from level1 loads the next level, level2.
		Run ("begin", "PlayBtn", "btn_next");
		Assert.Equal ("level2", Application.loadedLevelName);
		// btn_restart reloads level2, so its statement dialogue shows again.
		Run ("btn_Play", "btn_restart");
		Assert.True (Shown ("missionStatementDialogue"));
		Run ("ChangeScene 1");
		Assert.Equal ("levelSelection", Application.loadedLevelName);
		Run ("PlayBtn", "btn_main");
		Assert.Equal ("mainMenu", Application.loadedLevelName);
		Run ("begin", "gunSelection");
		Assert.Equal ("gunSelection", Application.loadedLevelName);
	}
}
