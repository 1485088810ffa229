// Stand-in for the game's ad layer over its ad networks, ad services that are not rebuilt here: each
// call prints its name.
using System.Runtime.CompilerServices;

public class AdsManager {
	public static readonly AdsManager Instance = new AdsManager ();

	public void nativeaddLarge () => Print ();
	public void HideBanner () => Print ();
	public void Nativealargedestroy () => Print ();
	public void ShowApLovinRewardedVideo () => Print ();
	public void ShowAppLovinStartapp () => Print ();
	public void ShowInterstitial () => Print ();

	static void Print ([CallerMemberName] string call = null) {
		Console.WriteLine ("AdsManager: " + call);
	}
}
