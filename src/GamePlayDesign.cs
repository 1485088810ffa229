using UnityEngine;

/// <summary>
/// The gameplay scene's script. That scene, which sets isLevelComplete when a level is won, is not
/// part of this project; the menu reads it to open on the level map.
/// </summary>
public class GamePlayDesign : MonoBehaviour {
		public static bool isLevelComplete;
}
