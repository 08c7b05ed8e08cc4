// Stand-in for the Appodeal ad SDK: no advert is served here. show says what was asked for and
// answers that nothing was shown.
namespace AppodealAds.Unity.Api {
	public class Appodeal {
		public const int REWARDED_VIDEO = 1;

		public static bool show (int adTypes) {
			System.Console.WriteLine ("Appodeal: a rewarded video was asked for; no advert is served here");
			return false;
		}
	}
}
