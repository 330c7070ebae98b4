// Stand-ins for outside services, not rebuilt: ads (none shown, none available), billing (no
// offer runs, nothing is paid) and the achievements service (keeps and prints what is reported).
using System.Collections.Generic;

namespace BriroVex
{
    public class Ads
    {
        public static Ads instance = new Ads();
        /// <summary>Only a test sets this; no ad network answers here.</summary>
        public bool rewardedVideoReady;
        public bool isRewardedVideoAvailable() => rewardedVideoReady;
    }
}

public static class vg_interstitial
{
    public static bool showing;
}

public class Arcade_Purchaser
{
    public static Arcade_Purchaser instance = new Arcade_Purchaser();
    /// <summary>Only a test sets this; no store answers here.</summary>
    public bool starterPackOffer;
    public bool isDuringStarterPack() => starterPackOffer;
}

namespace AFBase
{
    public class GameServices
    {
        public static GameServices instance = new GameServices();
        public readonly List<(int index, double percent)> reported = new List<(int, double)>();

        public void ReportProgress(int index, double percent)
        {
            reported.Add((index, percent));
            System.Console.WriteLine("[achievement] " + index + " " + percent + "%");
        }
    }
}
