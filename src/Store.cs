/*
 * Runs the weapon shop. Shop switches between four category panels and the not-enough-coins
 * dialog, the Buy methods spend PlayerPrefs gold to unlock weapons, and the Equip methods save
 * which weapon is selected. For pistols and rifles, child 3 of an entry is active while the weapon
 * is locked and child 4 while it is owned, so an owned entry with child 4 hidden marks the
 * equipped one. gunsInitialization, run from Start, rebuilds this state from the p_, r_ and s_
 * keys and the pistol, rifle and shotgun keys. The shotgun shows its equipped state through the
 * Equip or Equiped sprite.
 */
using UnityEngine;
using UnityEngine.UI;


public class Store : MonoBehaviour {
	/// <summary>
	/// Shop shows the category panels one at a time, and a purchase opens NotEnoughCoinsPanel when
	/// gold is short.
	/// </summary>
	public GameObject PistolsPanel,RiflesPanel,ShotGunPanel,OtherPanel,NotEnoughCoinsPanel;
	public GameObject[] PistolsObjs, RiflesObjs,ShotGunObjs,OthersObjs;
	/// <summary>
	/// ShotGunEquip compares the shotgun button's current sprite to Equip by reference to decide
	/// whether to equip or unequip.
	/// </summary>
	public Sprite Equip,Equiped;
	// Use this for initialization
	void Start () {
				gunsInitialization ();
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Dispatches shop buttons by name, and names it does not match do nothing.
	/// </summary>
	public void Shop(string BtnName)
	{
		if(BtnName=="pistolPanel")
		{
						PistolsPanel.SetActive(true);
						RiflesPanel.SetActive(false);
						ShotGunPanel.SetActive(false);
						OtherPanel.SetActive(false);
		}
		else if(BtnName=="riflePanel")
		{
						PistolsPanel.SetActive(false);
						RiflesPanel.SetActive(true);
						ShotGunPanel.SetActive(false);
						OtherPanel.SetActive(false);
		}
		else if(BtnName=="shotgunPanel")
		{
						PistolsPanel.SetActive(false);
						RiflesPanel.SetActive(false);
						ShotGunPanel.SetActive(true);
						OtherPanel.SetActive(false);
		}
		else if(BtnName=="otherPanel")
		{
						PistolsPanel.SetActive(false);
						RiflesPanel.SetActive(false);
						ShotGunPanel.SetActive(false);
						OtherPanel.SetActive(true);
		}
				else if(BtnName=="back")
				{
						// Reads MainMenu from the same GameObject, so this branch needs Store and
						// MainMenu on one object. It hides the map, shop and setting panels
						// together.
						GetComponent<MainMenu>().MapPanel.SetActive(false);
						GetComponent<MainMenu>().shopPanel.SetActive(false);
						GetComponent<MainMenu>().SettingPanel.SetActive(false);
				}
				else if(BtnName=="close")
				{
						// Close hides child 1 before the dialog itself, so the dialog reopens
						// without it until InappBuy shows it again.
						if(PlayerPrefs.GetInt("removeAds")==0)
						{
								AdsManager.Instance.Nativealargedestroy();
						}
						NotEnoughCoinsPanel.transform.GetChild(1).gameObject.SetActive(false);
						NotEnoughCoinsPanel.SetActive(false);
				}
				else if(BtnName=="InappBuy")
				{
						NotEnoughCoinsPanel.transform.GetChild(1).gameObject.SetActive(true);
				}
	}
	/// <summary>
	/// Pistols 1 to 3 cost 500, 750 and 900 gold, and pistol 0 has no price here. Example: with 800
	/// gold, "_2" sets p_2 to 1, swaps the entry from locked to owned and leaves 50 gold, while
	/// "_3" opens the not-enough-coins dialog instead.
	/// </summary>
	public void PistolBuy(string name)
	{
		if(name == "_1")
			{
				if(PlayerPrefs.GetInt("gold")>=500)
				{
					PlayerPrefs.SetInt("p_1",1);
					PistolsObjs[1].transform.GetChild(3).gameObject.SetActive(false);
					PistolsObjs[1].transform.GetChild(4).gameObject.SetActive(true);
					// Gold is read again and written after the unlock; the gold label is not
					// refreshed here, and MainMenu.GoldUpdate reads the new value.
					PlayerPrefs.SetInt("gold",PlayerPrefs.GetInt("gold")-500);
				}
				else
				{
						if(PlayerPrefs.GetInt("removeAds")==0)
						{
								AdsManager.Instance.nativeaddLarge();
						}
					NotEnoughCoinsPanel.SetActive(true);
				} 
			}
		else if(name == "_2")
		{
			if(PlayerPrefs.GetInt("gold")>=750)
			{
				PlayerPrefs.SetInt("p_2",1);
				PistolsObjs[2].transform.GetChild(3).gameObject.SetActive(false);
				PistolsObjs[2].transform.GetChild(4).gameObject.SetActive(true);
				PlayerPrefs.SetInt("gold",PlayerPrefs.GetInt("gold")-750);
			}
			else {
					if(PlayerPrefs.GetInt("removeAds")==0)
					{
							AdsManager.Instance.nativeaddLarge();
					}
					NotEnoughCoinsPanel.SetActive(true);
			}
		}
		else if(name == "_3")
			{
			if(PlayerPrefs.GetInt("gold")>=900)
			{
				PlayerPrefs.SetInt("p_3",1);
				PistolsObjs[3].transform.GetChild(3).gameObject.SetActive(false);
				PistolsObjs[3].transform.GetChild(4).gameObject.SetActive(true);
				PlayerPrefs.SetInt("gold",PlayerPrefs.GetInt("gold")-900);
			}
			else {
					if(PlayerPrefs.GetInt("removeAds")==0)
					{
							AdsManager.Instance.nativeaddLarge();
					}
					NotEnoughCoinsPanel.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Rifles 0 to 2 cost 1500, 1700 and 1900 gold under keys r_0 to r_2 and follow the same
	/// pattern as PistolBuy.
	/// </summary>
	public void RifleBuy(string name)
	{
		if(name == "_0")
		{
			if(PlayerPrefs.GetInt("gold")>=1500)
			{
				PlayerPrefs.SetInt("r_0",1);
				RiflesObjs[0].transform.GetChild(3).gameObject.SetActive(false);
				RiflesObjs[0].transform.GetChild(4).gameObject.SetActive(true);
				PlayerPrefs.SetInt("gold",PlayerPrefs.GetInt("gold")-1500);
			}
			else {
					if(PlayerPrefs.GetInt("removeAds")==0)
					{
							AdsManager.Instance.nativeaddLarge();
					}
					NotEnoughCoinsPanel.SetActive(true);
			}
		}
		else if(name == "_1")
		{
			if(PlayerPrefs.GetInt("gold")>=1700)
			{
				PlayerPrefs.SetInt("r_1",1);
				RiflesObjs[1].transform.GetChild(3).gameObject.SetActive(false);
				RiflesObjs[1].transform.GetChild(4).gameObject.SetActive(true);
				PlayerPrefs.SetInt("gold",PlayerPrefs.GetInt("gold")-1700);
			}
			else {
					if(PlayerPrefs.GetInt("removeAds")==0)
					{
							AdsManager.Instance.nativeaddLarge();
					}
					NotEnoughCoinsPanel.SetActive(true);
			}
		}
		else if(name == "_2")
		{
			if(PlayerPrefs.GetInt("gold")>=1900)
			{
				PlayerPrefs.SetInt("r_2",1);
				RiflesObjs[2].transform.GetChild(3).gameObject.SetActive(false);
				RiflesObjs[2].transform.GetChild(4).gameObject.SetActive(true);
				PlayerPrefs.SetInt("gold",PlayerPrefs.GetInt("gold")-1900);
			}
			else {
					if(PlayerPrefs.GetInt("removeAds")==0)
					{
							AdsManager.Instance.nativeaddLarge();
					}
					NotEnoughCoinsPanel.SetActive(true);
			}
		}	
	}
	/// <summary>
	/// Only shotgun "_0" is sold, for 2200 gold under key s_0; other names do nothing.
	/// </summary>
	public void ShotGunBuy(string name)
	{
		if(name == "_0")
		{
			if(PlayerPrefs.GetInt("gold")>=2200)
			{
				PlayerPrefs.SetInt("s_0",1);
				ShotGunObjs[0].transform.GetChild(3).gameObject.SetActive(false);
				ShotGunObjs[0].transform.GetChild(4).gameObject.SetActive(true);
				PlayerPrefs.SetInt("gold",PlayerPrefs.GetInt("gold")-2200);
			}
			else {
					if(PlayerPrefs.GetInt("removeAds")==0)
					{
							AdsManager.Instance.nativeaddLarge();
					}
					NotEnoughCoinsPanel.SetActive(true);
			}
		}

	}
	/// <summary>
	/// Saves the chosen pistol's array index, shows child 4 on each owned entry (child 3 hidden),
	/// then hides it on the chosen one. Hiding it last matters, because the loop would otherwise
	/// show it again.
	/// </summary>
	public void PistolEquip(string name)
		{
		if(name == "_0")
		{
				PlayerPrefs.SetInt("pistol",0);
				foreach(GameObject o in PistolsObjs)
				{
					if(!o.transform.GetChild(3).gameObject.activeSelf)
					o.transform.GetChild(4).gameObject.SetActive(true);

				}
				PistolsObjs[0].transform.GetChild(4).gameObject.SetActive(false);
		}
		else if(name == "_1")
		{
			PlayerPrefs.SetInt("pistol",1);
				foreach(GameObject o in PistolsObjs)
				{
					if(!o.transform.GetChild(3).gameObject.activeSelf)
						o.transform.GetChild(4).gameObject.SetActive(true);
				}
			PistolsObjs[1].transform.GetChild(4).gameObject.SetActive(false);
		}
		else if(name == "_2")
		{
			PlayerPrefs.SetInt("pistol",2);
				foreach(GameObject o in PistolsObjs)
				{
					if(!o.transform.GetChild(3).gameObject.activeSelf)
						o.transform.GetChild(4).gameObject.SetActive(true);

				}
			PistolsObjs[2].transform.GetChild(4).gameObject.SetActive(false);
		}
		else if(name == "_3")
		{
			PlayerPrefs.SetInt("pistol",3);
				foreach(GameObject o in PistolsObjs)
				{
					if(!o.transform.GetChild(3).gameObject.activeSelf)
						o.transform.GetChild(4).gameObject.SetActive(true);
				}
			PistolsObjs[3].transform.GetChild(4).gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Follows the same pattern as PistolEquip, but the saved value is the index plus one: "_0"
	/// stores 1 and "_2" stores 3, which leaves 0 to mean no rifle, as gunsInitialization expects.
	/// </summary>
	public void RiflesEquip(string name)
	{
	   if(name == "_0")
		{
				PlayerPrefs.SetInt("rifle",1);
				foreach(GameObject o in RiflesObjs)
				{
					if(!o.transform.GetChild(3).gameObject.activeSelf)
					o.transform.GetChild(4).gameObject.SetActive(true);
				}
				RiflesObjs[0].transform.GetChild(4).gameObject.SetActive(false);
		}
		else if(name == "_1")
		{
			PlayerPrefs.SetInt("rifle",2);
				foreach(GameObject o in RiflesObjs)
				{
					if(!o.transform.GetChild(3).gameObject.activeSelf)
						o.transform.GetChild(4).gameObject.SetActive(true);
				}
			RiflesObjs[1].transform.GetChild(4).gameObject.SetActive(false);
		}
		else if(name == "_2")
		{
			PlayerPrefs.SetInt("rifle",3);
				foreach(GameObject o in RiflesObjs)
				{
					if(!o.transform.GetChild(3).gameObject.activeSelf)
						o.transform.GetChild(4).gameObject.SetActive(true);
				}
			RiflesObjs[2].transform.GetChild(4).gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// If the shotgun's child 4 shows the Equip sprite, this saves shotgun as 1 and shows Equiped;
	/// any other sprite saves 0 and shows Equip.
	/// </summary>
	public void ShotGunEquip(string name)
	{
			if(name == "_0")
			{
				if(ShotGunObjs[0].transform.GetChild(4).GetComponent<Image>().sprite==Equip) {
						PlayerPrefs.SetInt("shotgun",1);
						ShotGunObjs[0].transform.GetChild(4).GetComponent<Image>().sprite=Equiped;
				}
				else{
						PlayerPrefs.SetInt("shotgun",0);
						ShotGunObjs[0].transform.GetChild(4).GetComponent<Image>().sprite=Equip;
				}
			}
	}
		/// <summary>
		/// Rebuilds every entry from PlayerPrefs. An ownership key equal to 1 shows the owned child
		/// 4, and any other value shows the locked child 3.
		/// </summary>
		public void gunsInitialization()
		{
		if(PlayerPrefs.GetInt("p_1")==1)
		{
			PistolsObjs[1].transform.GetChild(3).gameObject.SetActive(false);
			PistolsObjs[1].transform.GetChild(4).gameObject.SetActive(true);
		}
		else
		{
			PistolsObjs[1].transform.GetChild(3).gameObject.SetActive(true);
			PistolsObjs[1].transform.GetChild(4).gameObject.SetActive(false);
		}
		if(PlayerPrefs.GetInt("p_2")==1)
		{
			PistolsObjs[2].transform.GetChild(3).gameObject.SetActive(false);
			PistolsObjs[2].transform.GetChild(4).gameObject.SetActive(true);
		}
		else
		{
			PistolsObjs[2].transform.GetChild(3).gameObject.SetActive(true);
			PistolsObjs[2].transform.GetChild(4).gameObject.SetActive(false);
		}
		if(PlayerPrefs.GetInt("p_3")==1)
		{
			PistolsObjs[3].transform.GetChild(3).gameObject.SetActive(false);
			PistolsObjs[3].transform.GetChild(4).gameObject.SetActive(true);
		}
		else
		{
			PistolsObjs[3].transform.GetChild(3).gameObject.SetActive(true);
			PistolsObjs[3].transform.GetChild(4).gameObject.SetActive(false);
		}

		if(PlayerPrefs.GetInt("r_0")==1)
		{
			RiflesObjs[0].transform.GetChild(3).gameObject.SetActive(false);
			RiflesObjs[0].transform.GetChild(4).gameObject.SetActive(true);
		}
		else
		{
			RiflesObjs[0].transform.GetChild(3).gameObject.SetActive(true);
			RiflesObjs[0].transform.GetChild(4).gameObject.SetActive(false);
		}

		if(PlayerPrefs.GetInt("r_1")==1)
		{
			RiflesObjs[1].transform.GetChild(3).gameObject.SetActive(false);
			RiflesObjs[1].transform.GetChild(4).gameObject.SetActive(true);
		}
		else
		{
			RiflesObjs[1].transform.GetChild(3).gameObject.SetActive(true);
			RiflesObjs[1].transform.GetChild(4).gameObject.SetActive(false);
		}
		if(PlayerPrefs.GetInt("r_2")==1)
		{
			RiflesObjs[2].transform.GetChild(3).gameObject.SetActive(false);
			RiflesObjs[2].transform.GetChild(4).gameObject.SetActive(true);
		}
		else
		{
			RiflesObjs[2].transform.GetChild(3).gameObject.SetActive(true);
			RiflesObjs[2].transform.GetChild(4).gameObject.SetActive(false);
		}
		if(PlayerPrefs.GetInt("s_0")==1)
		{
			ShotGunObjs[0].transform.GetChild(3).gameObject.SetActive(false);
			ShotGunObjs[0].transform.GetChild(4).gameObject.SetActive(true);
		}
		else
		{
			ShotGunObjs[0].transform.GetChild(3).gameObject.SetActive(true);
			ShotGunObjs[0].transform.GetChild(4).gameObject.SetActive(false);
		}
		// Activates every pistol entry, then hides child 4 on the saved pistol index. With nothing
		// saved that index is 0, so pistol 0 starts out equipped; a saved index past the array's
		// end would throw.
		foreach(GameObject o in PistolsObjs)
		{
			o.SetActive(true);
		}
			PistolsObjs[PlayerPrefs.GetInt("pistol")].transform.GetChild(4).gameObject.SetActive(false);
		foreach(GameObject o in RiflesObjs)
		{
			o.SetActive(true);
		}
			// A rifle value of 0 means none is equipped, and a value n marks RiflesObjs[n-1]; for
			// example, rifle=2 hides child 4 on RiflesObjs[1].
			if(PlayerPrefs.GetInt("rifle")>0)
				{RiflesObjs[PlayerPrefs.GetInt("rifle")-1].transform.GetChild(4).gameObject.SetActive(false);
		}
			// The shotgun shows its state by sprite, not by hiding child 4, matching ShotGunEquip.
			if(PlayerPrefs.GetInt("shotgun")==1)
			{
					ShotGunObjs[0].transform.GetChild(4).GetComponent<Image>().sprite=Equiped;
			}
			else
			{
					ShotGunObjs[0].transform.GetChild(4).GetComponent<Image>().sprite=Equip;
			}
			

		}
}
