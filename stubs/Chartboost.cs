// A plain stand-in for the Chartboost ad service: no network; it prints what it cached.
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class CBExternal
    {
        public static void cacheInterstitial(CBLocation location) => Console.WriteLine("Chartboost interstitial cached at the default location");
    }
}
