/*
 * Callbacks an ad backend fires over an ad's life: loaded, failed, opened, closing, closed, left
 * app, rewarded.
 */
namespace AppodealAds.Unity.Common {
    internal interface IAdListener
    {
        void FireRewardUser(int amount);

        void FireAdLoaded();

        void FireAdFailedToLoad(string message);

        void FireAdOpened();

        void FireAdClosing();

        void FireAdClosed();

        void FireAdLeftApplication();
    }
}
