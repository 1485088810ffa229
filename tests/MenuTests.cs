/*
 * xUnit tests that each build a new MenuScene, drive it through Run commands, then check panel
 * flags, sprites, saved PlayerPrefs and printed output. The constructor wipes PlayerPrefs, clears
 * the level-complete flag and points the console at a per-test log. A test therefore sets any
 * saved values before it builds the scene, because the menu reads them in the scene's first frame.
 * The helpers find level buttons and item parts by child index, in the order MenuScene creates
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-ins share static state, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// One test a job, each on the example's own scene, driven by the example's commands.
/// </summary>
public class MenuTests {
	/// <summary>
	/// xUnit makes a new instance per test, so each test gets its own log; every console print
	/// lands here, including ad calls and engine messages.
	/// </summary>
	readonly StringWriter log = new StringWriter ();
	MenuScene scene;

	public MenuTests () {
		// Clears the values in memory and rewrites PlayerPrefs.txt, so nothing saved by an earlier
		// test or run carries over.
		PlayerPrefs.DeleteAll ();
		// This static field survives NewScene; left true, every later scene would open on the map.
		GamePlayDesign.isLevelComplete = false;
		Console.SetOut (log);
	}

	MainMenu menu => scene.menu;
	Store store => scene.store;

	void Run (params string[] lines) {
		foreach (string line in lines) {
			// The command text is the failure message; an exception from a command is not caught
			// here and fails the test directly.
			Assert.True (scene.Run (line), line);
		}
	}

	Button Level (int index) {
		// The path is Scroll View, Viewport, Content, Levels; index 0 is the button named Level 1.
		return menu.MapPanel.transform.GetChild (0).GetChild (0).GetChild (0).GetChild (0).GetChild (index).GetComponent<Button> ();
	}

	static GameObject Part (GameObject item, int child) {
		return item.transform.GetChild (child).gameObject;
	}

	static void AssertOwned (GameObject item, bool owned, bool equipControl) {
		// Owned means the Buy child (3) is hidden; equipControl is simply whether the Equip child
		// (4) is active.
		Assert.Equal (owned, !Part (item, 3).activeSelf);
		Assert.Equal (equipControl, Part (item, 4).activeSelf);
	}

	void AssertShowing (params GameObject[] showing) {
		// Any of these six panels not passed in must be inactive; loadingPanel and
		// NotEnoughCoinsPanel are not checked.
		foreach (GameObject panel in new[] { menu.newGamPanel, menu.LevelPanel, menu.QuitPanel, menu.MapPanel, menu.shopPanel, menu.SettingPanel }) {
			Assert.True (panel.activeSelf == showing.Contains (panel), panel.name);
		}
	}

	[Fact]
	public void MenuOpensOnWhatWasSaved () {
		PlayerPrefs.SetInt ("levels", 2);
		PlayerPrefs.SetInt ("gold", 1234);
		PlayerPrefs.SetInt ("autoaim", 1);
		// The key is spelled as the menu reads it.
		PlayerPrefs.SetFloat ("sensitvity", 0.3f);
		PlayerPrefs.SetInt ("music", 1);
		scene = new MenuScene ();
		Assert.True (Level (2).interactable);
		Assert.False (Level (3).interactable);
		Assert.Equal ("1234", menu.GoldText.text);
		Assert.Same (menu.AutomAim [0], menu.AutoAimButton.image.sprite);
		Assert.Equal (0.3f, menu.sensitivity.value);
		Assert.Equal (menu.musicoFF, menu.music.Select (m => m.GetComponent<Image> ().sprite));
		// A saved music value of 1 means muted: both icons show the off sprites and audio is
		// paused.
		Assert.True (AudioListener.pause);
		AssertShowing (menu.newGamPanel);

		// With no saved keys, only Level(0) is unlocked, sensitivity is 1 and the sound is on.
		PlayerPrefs.DeleteAll ();
		scene = new MenuScene ();
		Assert.True (Level (0).interactable);
		Assert.False (Level (1).interactable);
		Assert.Same (menu.AutomAim [1], menu.AutoAimButton.image.sprite);
		Assert.Equal (1f, menu.sensitivity.value);
		Assert.Equal (menu.musicoN, menu.music.Select (m => m.GetComponent<Image> ().sprite));
		Assert.False (AudioListener.pause);

		GamePlayDesign.isLevelComplete = true;
		scene = new MenuScene ();
		// With the level-complete flag set, the menu opens on the level map instead of
		// newGamPanel.
		AssertShowing (menu.LevelPanel, menu.MapPanel);
	}

	[Fact]
	public void MenuButtonsShowTheirPanels () {
		scene = new MenuScene ();
		// The three back presses cycle from the shop to newGamPanel, then to QuitPanel, then to
		// newGamPanel again.
		foreach ((string button, Func<GameObject[]> showing) in new (string, Func<GameObject[]>)[] {
			("MainMenuPlay", () => new[] { menu.LevelPanel }),
			("map", () => new[] { menu.LevelPanel, menu.MapPanel }),
			("setting", () => new[] { menu.LevelPanel, menu.SettingPanel }),
			("shop", () => new[] { menu.LevelPanel, menu.shopPanel }),
			("back", () => new[] { menu.newGamPanel, menu.MapPanel }),
			("back", () => new[] { menu.QuitPanel, menu.MapPanel }),
			("back", () => new[] { menu.newGamPanel, menu.MapPanel }),
		}) {
			// Play only ever sets the flag to true, so it is reset each time; otherwise an earlier
			// press would satisfy the check.
			scene.click.isPlaying = false;
			Run ("TopPanel " + button);
			AssertShowing (showing ());
			Assert.True (scene.click.isPlaying, button);
		}

		Run ("TopPanel rateus");
		// Only the prefix of the opened address is checked.
		Assert.Contains ("Application.OpenURL: https://play.google.com/store/apps/details?id=", log.ToString ());
		Assert.False (Application.hasQuit);
		Run ("TopPanel quit");
		Assert.True (Application.hasQuit);
	}

	[Fact]
	public void EscapeStepsBack () {
		scene = new MenuScene ();
		Run ("TopPanel MainMenuPlay", "TopPanel shop");
		scene.click.isPlaying = false;
		// Escape follows the same path as the back button in the test above.
		Run ("key Escape");
		AssertShowing (menu.newGamPanel, menu.MapPanel);
		Assert.True (scene.click.isPlaying);
		Run ("key Escape");
		AssertShowing (menu.QuitPanel, menu.MapPanel);
		Run ("key Escape");
		AssertShowing (menu.newGamPanel, menu.MapPanel);
	}

	[Fact]
	public void PlayShowsTheMapThenLoadsTheNextScene () {
		scene = new MenuScene ();
		// The first play shows the map; the second shows loadingPanel and loads scene 1, where
		// NewScene had left loadedLevel at 0.
		Run ("TopPanel MainMenuPlay", "TopPanel play");
		AssertShowing (menu.LevelPanel, menu.MapPanel);
		Assert.False (menu.loadingPanel.activeSelf);
		Assert.Equal (0, Application.loadedLevel);
		Run ("TopPanel play");
		Assert.True (menu.loadingPanel.activeSelf);
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void LevelChoiceMovesTheHighlight () {
		scene = new MenuScene ();
		// Captured before any choice, so the test can check that moving from level 3 to level 5
		// gives level 3 back its plain sprite.
		Sprite third = Level (2).image.sprite;
		Run ("levelSelection 3", "levelSelection 5", "TotalEnemies 12");
		Assert.Same (third, Level (2).image.sprite);
		Assert.Same (menu.levelSelect [4], Level (4).image.sprite);
		// The level number is stored as sent, one-based.
		Assert.Equal (5, MainMenu.CurrentLevel);
		Assert.Equal (12, MainMenu.CurrentEnemies);
	}

	[Fact]
	public void SettingsToggleAndSave () {
		scene = new MenuScene ();
		Run ("TopPanel music");
		Assert.Equal (menu.musicoFF, menu.music.Select (m => m.GetComponent<Image> ().sprite));
		Assert.True (AudioListener.pause);
		Assert.Equal (1, PlayerPrefs.GetInt ("music"));
		Run ("TopPanel music");
		Assert.Equal (menu.musicoN, menu.music.Select (m => m.GetComponent<Image> ().sprite));
		Assert.False (AudioListener.pause);
		Assert.Equal (0, PlayerPrefs.GetInt ("music"));

		Run ("TopPanel autoaim");
		Assert.Equal (1, PlayerPrefs.GetInt ("autoaim"));
		Assert.Same (menu.AutomAim [0], menu.AutoAimButton.image.sprite);
		Run ("TopPanel autoaim");
		Assert.Equal (0, PlayerPrefs.GetInt ("autoaim"));
		Assert.Same (menu.AutomAim [1], menu.AutoAimButton.image.sprite);

		// Goes through the slider command's change message, which saves the value under
		// "sensitvity".
		Run ("slider 0.7");
		Assert.Equal (0.7f, PlayerPrefs.GetFloat ("sensitvity"));
	}

	[Fact]
	public void ShopPanelsShowAlone () {
		scene = new MenuScene ();
		GameObject[] panels = { store.PistolsPanel, store.RiflesPanel, store.ShotGunPanel, store.OtherPanel };
		string[] buttons = { "pistolPanel", "riflePanel", "shotgunPanel", "otherPanel" };
		// Running from the last panel to the first leaves a different panel shown before each
		// press; exactly one panel must be active after each.
		for (int shown = panels.Length - 1; shown >= 0; shown--) {
			Run ("Shop " + buttons [shown]);
			Assert.Equal (panels.Select ((p, i) => i == shown), panels.Select (p => p.activeSelf));
		}

		Run ("TopPanel MainMenuPlay", "TopPanel shop", "Shop back");
		AssertShowing (menu.LevelPanel);

		// Activated by hand; InappBuy shows its Purchase child, and close hides both that child
		// and the panel.
		store.NotEnoughCoinsPanel.SetActive (true);
		Run ("Shop InappBuy");
		Assert.True (Part (store.NotEnoughCoinsPanel, 1).activeSelf);
		Run ("Shop close");
		Assert.False (Part (store.NotEnoughCoinsPanel, 1).activeSelf);
		Assert.False (store.NotEnoughCoinsPanel.activeSelf);
	}

	[Fact]
	public void BuyingTakesThePriceOrOpensNotEnoughCoins () {
		PlayerPrefs.SetInt ("gold", 800);
		scene = new MenuScene ();
		// 800 gold leaves 50 after pistol 2, so it costs 750; GoldUpdate refreshes the gold text.
		Run ("PistolBuy _2", "GoldUpdate");
		Assert.Equal (50, PlayerPrefs.GetInt ("gold"));
		Assert.Equal (1, PlayerPrefs.GetInt ("p_2"));
		AssertOwned (store.PistolsObjs [2], true, true);
		Assert.Equal ("50", menu.GoldText.text);

		PlayerPrefs.SetInt ("gold", 1500);
		// 1500 leaves 0, so rifle 0 costs exactly 1500.
		Run ("RifleBuy _0");
		Assert.Equal (0, PlayerPrefs.GetInt ("gold"));
		Assert.Equal (1, PlayerPrefs.GetInt ("r_0"));
		AssertOwned (store.RiflesObjs [0], true, true);
		Assert.False (store.NotEnoughCoinsPanel.activeSelf);

		PlayerPrefs.SetInt ("gold", 2199);
		// 2199 is not enough for shotgun 0: gold and ownership stay unchanged and
		// NotEnoughCoinsPanel opens.
		Run ("ShotGunBuy _0");
		Assert.Equal (2199, PlayerPrefs.GetInt ("gold"));
		Assert.Equal (0, PlayerPrefs.GetInt ("s_0"));
		AssertOwned (store.ShotGunObjs [0], false, false);
		Assert.True (store.NotEnoughCoinsPanel.activeSelf);
	}

	[Fact]
	public void EquippingMarksTheChosenItem () {
		// Pistol 0 is owned without a key; pistol 3 stays unowned.
		PlayerPrefs.SetInt ("p_1", 1);
		PlayerPrefs.SetInt ("p_2", 1);
		PlayerPrefs.SetInt ("s_0", 1);
		scene = new MenuScene ();
		Run ("PistolEquip _2");
		// The chosen pistol is saved as its index, 2, and its own Equip child is hidden.
		Assert.Equal (2, PlayerPrefs.GetInt ("pistol"));
		AssertOwned (store.PistolsObjs [0], true, true);
		AssertOwned (store.PistolsObjs [1], true, true);
		AssertOwned (store.PistolsObjs [2], true, false);
		AssertOwned (store.PistolsObjs [3], false, false);

		Run ("RiflesEquip _0");
		// Rifle 0 is saved as 1, one more than its index; that rifle is not owned, and its Equip
		// child stays hidden.
		Assert.Equal (1, PlayerPrefs.GetInt ("rifle"));
		Assert.False (Part (store.RiflesObjs [0], 4).activeSelf);

		Image shotgun = Part (store.ShotGunObjs [0], 4).GetComponent<Image> ();
		// Equipping the one shotgun toggles it: the first call shows Equiped and saves 1, the
		// second shows Equip again and saves 0.
		Run ("ShotGunEquip _0");
		Assert.Same (store.Equiped, shotgun.sprite);
		Assert.Equal (1, PlayerPrefs.GetInt ("shotgun"));
		Run ("ShotGunEquip _0");
		Assert.Same (store.Equip, shotgun.sprite);
		Assert.Equal (0, PlayerPrefs.GetInt ("shotgun"));
	}

	[Fact]
	public void ShopOpensOnWhatWasSaved () {
		PlayerPrefs.SetInt ("p_3", 1);
		PlayerPrefs.SetInt ("r_1", 1);
		PlayerPrefs.SetInt ("r_2", 1);
		PlayerPrefs.SetInt ("s_0", 1);
		PlayerPrefs.SetInt ("pistol", 3);
		// A saved rifle of 2 marks rifle 1, matching the index-plus-one rule above, so rifle 1's
		// Equip child is hidden while owned rifle 2 keeps its Equip child.
		PlayerPrefs.SetInt ("rifle", 2);
		PlayerPrefs.SetInt ("shotgun", 1);
		scene = new MenuScene ();
		Assert.All (store.PistolsObjs.Concat (store.RiflesObjs), item => Assert.True (item.activeSelf));
		AssertOwned (store.PistolsObjs [0], true, true);
		AssertOwned (store.PistolsObjs [1], false, false);
		AssertOwned (store.PistolsObjs [3], true, false);
		AssertOwned (store.RiflesObjs [0], false, false);
		AssertOwned (store.RiflesObjs [1], true, false);
		AssertOwned (store.RiflesObjs [2], true, true);
		AssertOwned (store.ShotGunObjs [0], true, true);
		Assert.Same (store.Equiped, Part (store.ShotGunObjs [0], 4).GetComponent<Image> ().sprite);
	}

	[Fact]
	public void BackKeyShowsAnAdThenQuits () {
		scene = new MenuScene ();
		// The first Escape on the opening panel shows an ad and does not quit; the second quits,
		// which also ends the example's input loop.
		Run ("key Escape");
		Assert.Contains ("StartApp: ad shown", log.ToString ());
		Assert.False (Application.hasQuit);
		Run ("key Escape");
		Assert.True (Application.hasQuit);
	}

	[Fact]
	public void BillboardFacesTheCameraAfterItsDelay () {
		scene = new MenuScene ();
		// After the constructor and the camera command, Time.time is about 0.04; the wait brings
		// it to about 0.96 with the billboard still facing +Z, and about 1.18 after the next wait,
		// when it faces +X.
		Run ("camera 0 90 0", "wait 0.9");
		// The comparison uses text rounded to two decimals, which hides float noise and negative
		// zero.
		Assert.Equal ("(0.00, 0.00, 1.00)", scene.billboard.forward.ToString ());
		Run ("wait 0.2");
		Assert.Equal ("(1.00, 0.00, 0.00)", scene.billboard.forward.ToString ());
		Run ("camera 30 45 10");
		// After one more frame the billboard matches the camera's forward and up directions.
		Assert.Equal (scene.camera.forward.ToString (), scene.billboard.forward.ToString ());
		Assert.Equal (scene.camera.up.ToString (), scene.billboard.up.ToString ());
	}
}
