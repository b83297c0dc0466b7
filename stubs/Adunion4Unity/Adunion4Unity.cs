// Stand-in for the ad SDK: no ads are shown. It records what was asked (whether a banner is up,
// the last interstitial's placement) so that a run can be read.
public class Adunion4Unity
{
	static Adunion4Unity instance;
	public static Adunion4Unity Instance { get { return instance ?? (instance = new Adunion4Unity()); } }

	public bool bannerPreloaded, interstitialPreloaded, bannerShown;
	public int bannerPosition;
	public string lastInterstitial;
	public int interstitialCount;

	internal static void Reset() { instance = null; }

	public void preloadBannerAd() { bannerPreloaded = true; }
	public void preloadInterstitialAd() { interstitialPreloaded = true; }
	public void showBannerAd(int position) { bannerShown = true; bannerPosition = position; }
	public void closeBannerAd() { bannerShown = false; }

	public void showInterstitialAd(string placement)
	{
		lastInterstitial = placement;
		interstitialCount++;
	}
}
