/*
 * Drives the main menu. Start loads saved progress and settings from PlayerPrefs into the UI,
 * TopPanel handles menu buttons by name and writes settings back, and Update maps Escape to the
 * same back navigation. Going back moves from the level panel to the new-game panel, from the
 * new-game panel to the quit panel, and from the quit panel to the new-game panel. The chosen
 * level is kept in static CurrentLevel, and levelSelection moves a highlight sprite between level
 * buttons. Outside Start, ad calls run only while removeAds is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

		public GameObject newGamPanel, LevelPanel, QuitPanel;
		/// <summary>
		/// These are static, so their values outlast the scene load that TopPanel's play branch
		/// starts.
		/// </summary>
		public static int CurrentLevel, CurrentMode, CurrentEnemies;
		public GameObject MapPanel, shopPanel, SettingPanel, loadingPanel;
		public GameObject[] music;
		public Sprite[] musicoN, musicoFF;
		public static bool isMusic;
		public Sprite[] levelSelect;
		private Sprite SpriteTemp;
		public Sprite[] AutomAim;
		public Button AutoAimButton;
		public Slider sensitivity;
		public Text GoldText;
		// Use this for initialization
		void Start () {
				AdsManager.Instance.nativeaddLarge ();
				AdsManager.Instance.HideBanner ();
				// Enables level buttons 0 through the saved levels value inclusive. With nothing
				// saved the value is 0, so only the first button is enabled.
				for (int i=0; i<=PlayerPrefs.GetInt("levels"); i++) {
						MapPanel.transform.GetChild (0).GetChild (0).GetChild (0).GetChild (0).GetChild (i).GetComponent<Button> ().interactable = true;
				}
				GoldText.text = PlayerPrefs.GetInt ("gold").ToString ();
				// An autoaim value of 0 shows AutomAim[1] and any other value shows AutomAim[0],
				// the same mapping as the autoaim branch of TopPanel.
				if (PlayerPrefs.GetInt ("autoaim") == 0) {
						AutoAimButton.image.sprite = AutomAim [1];
				} else {
						AutoAimButton.image.sprite = AutomAim [0];
				}
				Time.timeScale = 1f;
				sensitivity.value = PlayerPrefs.GetFloat ("sensitvity", 1f);

				// Starts at level 1 and saves the sprite of button 0, which is index
				// CurrentLevel-1, so the first levelSelection call restores the right button.
				CurrentLevel = 1;
				SpriteTemp = MapPanel.transform.GetChild (0).GetChild (0).GetChild (0).GetChild (0).GetChild (0).GetComponent<Button> ().image.sprite;

				// The music preference is inverted: 0, which is also the default, means sound on
				// and unpauses AudioListener, while 1 means muted.
				if (PlayerPrefs.GetInt ("music") == 0) {
						music [0].GetComponent<Image> ().sprite = musicoN [0];
						music [1].GetComponent<Image> ().sprite = musicoN [1];
						AudioListener.pause = false;
						isMusic = true;
				} else {
						music [0].GetComponent<Image> ().sprite = musicoFF [0];
						music [1].GetComponent<Image> ().sprite = musicoFF [1];
						AudioListener.pause = true;
						isMusic = false;
				}
				if (GamePlayDesign.isLevelComplete) {
						newGamPanel.SetActive (false);
						LevelPanel.SetActive (true);
						shopPanel.SetActive (false);
						MapPanel.SetActive (true);
				}

		}
	
		// Update is called once per frame
		void Update () {
		// Escape shows ads, plays the second child's AudioSource under the object named
		// AudioSource, then steps back one panel as TopPanel's back branch does.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
				if(PlayerPrefs.GetInt("removeAds")==0)
				{
						AdsManager.Instance.ShowApLovinRewardedVideo();
						AdsManager.Instance.nativeaddLarge();
				}
				GameObject.Find ("AudioSource").transform.GetChild (1).GetComponent<AudioSource>().Play();
				if (LevelPanel.activeSelf)
				{
						LevelPanel.SetActive(false);
						MapPanel.SetActive(true);
						shopPanel.SetActive(false);
						newGamPanel.SetActive(true);
			}
				else if(newGamPanel.activeSelf)
				{
						newGamPanel.SetActive(false);
						QuitPanel.SetActive(true);
				}
				else if(QuitPanel.activeSelf)
				{
						QuitPanel.SetActive(false);
						newGamPanel.SetActive(true);
				}
		}
		}
		public void TopPanel(string BtnName)
		{
			GameObject.Find ("AudioSource").transform.GetChild (1).GetComponent<AudioSource>().Play();
			if(BtnName=="map")
			{
				if(PlayerPrefs.GetInt("removeAds")==0)
				{
						AdsManager.Instance.nativeaddLarge();
				}
				MapPanel.SetActive(true);
				shopPanel.SetActive(false);
				SettingPanel.SetActive(false);
			}
			else if(BtnName=="shop")
				{
				MapPanel.SetActive(false);
				shopPanel.SetActive(true);
				SettingPanel.SetActive(false);
				if(PlayerPrefs.GetInt("removeAds")==0)
				{
						AdsManager.Instance.Nativealargedestroy();
				}
			}
			else if(BtnName=="setting")
				{
				if(PlayerPrefs.GetInt("removeAds")==0)
				{
						AdsManager.Instance.nativeaddLarge();
				}
				MapPanel.SetActive(false);
				shopPanel.SetActive(false);
				SettingPanel.SetActive(true);
			}
			else if(BtnName=="play")
			{
				// Play takes two steps. From shop or settings it only shows the map. Pressed while
				// the map is visible, it shows the loading panel and loads the next build index,
				// with an interstitial when ads are on.
				if(MapPanel.activeSelf)
				{
					loadingPanel.SetActive(true);
					Application.LoadLevel(Application.loadedLevel+1);
					if(PlayerPrefs.GetInt("removeAds")==0)
					{
							AdsManager.Instance.ShowInterstitial();
					}
				}else {
					MapPanel.SetActive(true);
					shopPanel.SetActive(false);
					SettingPanel.SetActive(false);
				}
			}
			else if(BtnName=="MainMenuPlay")
				{
					newGamPanel.SetActive(false);
					LevelPanel.SetActive(true);
			}
			else if(BtnName=="back")
			{
				if (LevelPanel.activeSelf){
					LevelPanel.SetActive(false);
					MapPanel.SetActive(true);
					shopPanel.SetActive(false);
					newGamPanel.SetActive(true);
						if(PlayerPrefs.GetInt("removeAds")==0)
						{
								AdsManager.Instance.ShowAppLovinStartapp();
								AdsManager.Instance.nativeaddLarge();
						}

				}
				else if(newGamPanel.activeSelf){
					newGamPanel.SetActive(false);
					QuitPanel.SetActive(true);
				}
				else if(QuitPanel.activeSelf){
					QuitPanel.SetActive(false);
					newGamPanel.SetActive(true);
				}
			}
			else if(BtnName=="quit")
			{
				Application.Quit();
			}
			else if(BtnName=="music")
			{
				// Flips the static flag, then saves the inverted preference that Start reads: on
				// writes 0 and off writes 1.
				isMusic=!isMusic;
				if(isMusic)
				{
				music[0].GetComponent<Image>().sprite=musicoN[0];
				music[1].GetComponent<Image>().sprite=musicoN[1];
				PlayerPrefs.SetInt("music",0);
				AudioListener.pause=false;
				}

				else
				{
					music[0].GetComponent<Image>().sprite=musicoFF[0];
					music[1].GetComponent<Image>().sprite=musicoFF[1];
					PlayerPrefs.SetInt("music",1);
					AudioListener.pause=true;
				}
			}
			else if(BtnName=="rateus")
			{
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.commando.assaultsim");
			}
			else if(BtnName=="autoaim")
			{
				// Toggles between 0 and 1. Any nonzero stored value counts as on and becomes 0.
				int autoaim=PlayerPrefs.GetInt("autoaim")==0?1:0;
				PlayerPrefs.SetInt("autoaim",autoaim);
				if(autoaim==0)
				{

						AutoAimButton.image.sprite=AutomAim[1];
				}
				else
				{
						AutoAimButton.image.sprite=AutomAim[0];
				}
			}
			
		}
		public void TotalEnemies(int totalEnemies)
		{
				CurrentEnemies=totalEnemies;
		}
		/// <summary>
		/// levelNum is 1-based. Example: with level 1 selected, levelSelection(3) restores button
		/// 0's saved sprite, stores button 2's sprite in SpriteTemp and shows levelSelect[2] on
		/// button 2, so only one button is highlighted at a time.
		/// </summary>
		public void levelSelection(int levelNum)
		{
				MapPanel.transform.GetChild (0).GetChild (0).GetChild (0).GetChild (0).GetChild (CurrentLevel - 1).GetComponent<Button> ().image.sprite = SpriteTemp;
				CurrentLevel = levelNum;
				SpriteTemp = MapPanel.transform.GetChild (0).GetChild (0).GetChild (0).GetChild (0).GetChild (CurrentLevel - 1).GetComponent<Button> ().image.sprite;
				MapPanel.transform.GetChild (0).GetChild (0).GetChild (0).GetChild (0).GetChild (CurrentLevel - 1).GetComponent<Button> ().image.sprite = levelSelect [CurrentLevel - 1];
		}

		public void GoldUpdate()
		{
				GoldText.text = PlayerPrefs.GetInt ("gold").ToString ();
		}
		public void sensitvityValueChanged()
		{
				PlayerPrefs.SetFloat ("sensitvity", sensitivity.value);
				print ("dana: " + sensitivity.value);
		}
}
