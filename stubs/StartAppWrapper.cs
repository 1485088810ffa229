// Stand-in for the StartApp ad SDK's wrapper, an ad service that is not rebuilt here: it loads one ad
// at a time and shows it on the back key.
namespace StartApp {

	public static class StartAppWrapper {
		static bool adLoaded;

		public static void loadAd () {
			adLoaded = true;
			Console.WriteLine ("StartApp: ad loaded");
		}

		/// <summary>
		/// Shows the loaded ad and returns true, meaning the SDK used the back press; returns false
		/// when no ad is loaded.
		/// </summary>
		public static bool onBackPressed (string gameObjectName) {
			if (!adLoaded) {
				return false;
			}
			adLoaded = false;
			Console.WriteLine ("StartApp: ad shown for " + gameObjectName);
			return true;
		}
	}
}
