// A plain stand-in for the Heyzap ad service: no network. A fetched ad is available until it is
// shown; Show prints which ad was shown.
using System;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public static void Start(string publisherId, int options) => Console.WriteLine("Heyzap started for " + publisherId);
    }

    /// <summary>An ad that is fetched before it can be shown; each kind keeps its own state.</summary>
    public class HZFetchedAd<TKind>
    {
        static bool available;

        public static void Fetch()
        {
            available = true;
            Console.WriteLine(typeof(TKind).Name + " fetched");
        }

        public static bool IsAvailable() => available;

        public static void Show()
        {
            available = false;
            Console.WriteLine("ad shown: " + typeof(TKind).Name);
        }
    }

    public class HZVideoAd : HZFetchedAd<HZVideoAd> { }

    public class HZIncentivizedAd : HZFetchedAd<HZIncentivizedAd> { }

    public static class HZInterstitialAd
    {
        public static void Show() => Console.WriteLine("ad shown: HZInterstitialAd");
    }
}
