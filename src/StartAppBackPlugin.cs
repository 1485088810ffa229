using UnityEngine;
using StartApp;

/// <summary>
/// Gives the StartApp SDK first claim on the back key.
/// </summary>
public class StartAppBackPlugin : MonoBehaviour {

		// Use this for initialization
		void Start () {
				StartAppWrapper.loadAd();
		}
		
		// Update is called once per frame
		void Update () {
				if (Input.GetKeyUp (KeyCode.Escape)) {
				
						// The app quits only when onBackPressed returns false, meaning the SDK did
						// not use the press.
						if (!StartAppWrapper.onBackPressed (gameObject.name)) {
								exit ();
						}
				}
		}
		void exit(){
				Application.Quit();
		}
}
