// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements); there is no ad network here. Filling
// says whether the network has an ad (off by default); a shown ad prints a line and is watched to
// the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool Filling;
        static bool initialized;

        public static void Initialize(string gameId, bool testMode = false)
        {
            initialized = true;
        }

        public static bool IsReady()
        {
            return initialized && Filling;
        }

        public static void Show()
        {
            Console.WriteLine("Unity ad shown");
        }

        public static void Show(ShowOptions options)
        {
            Show();
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
