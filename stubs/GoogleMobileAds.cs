// Stand-in for the AdMob SDK (GoogleMobileAds.Api); there is no ad network here. Filling says
// whether the network answers a request with an ad (off by default); no request ever fails to
// load, as no answer arrives. A shown ad prints a line and is closed at once.
using System;

namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Male
    }

    public enum AdPosition
    {
        Top
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;
            public Builder AddKeyword(string keyword) => this;
            public Builder SetGender(Gender gender) => this;
            public Builder SetBirthday(DateTime birthday) => this;
            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) => this;
            public Builder AddExtra(string key, string value) => this;
            public AdRequest Build() => new AdRequest();
        }
    }

    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class Reward : EventArgs
    {
        public string Type = "";
        public double Amount;
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    /// <summary>Nothing shows.</summary>
    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
        }

        public void Destroy()
        {
        }
    }

    public class InterstitialAd
    {
        public static bool Filling;
        bool requested;

        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable CS0067 // no answer arrives, so no load fails
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
#pragma warning restore CS0067

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            requested = true;
        }

        public bool IsLoaded()
        {
            return requested && Filling;
        }

        public void Show()
        {
            if (IsLoaded())
            {
                requested = false;
                Console.WriteLine("AdMob interstitial shown");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
        }
    }

    public class RewardBasedVideoAd
    {
        public static bool Filling;
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        bool requested;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            requested = true;
            if (Filling)
            {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsLoaded()
        {
            return requested && Filling;
        }

        /// <summary>Watched to the end: rewarded, then closed.</summary>
        public void Show()
        {
            if (IsLoaded())
            {
                requested = false;
                Console.WriteLine("AdMob rewarded video shown");
                OnAdRewarded?.Invoke(this, new Reward());
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
