// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network; the host says whether an ad is ready and how the viewer ends it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Host settings: whether an ad is ready to show, and how the viewer ends the next one.</summary>
        public static bool ready;
        public static ShowResult viewerEnds = ShowResult.Finished;
        /// <summary>The placements shown, in order ("" for the default one).</summary>
        public static readonly List<string> shown = new List<string>();

        public static bool isSupported { get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
        public static bool IsReady() { return IsReady(null); }
        public static bool IsReady(string placementId) { return isInitialized && ready; }

        public static void Show() { Show(null, null); }
        public static void Show(string placementId) { Show(placementId, null); }
        public static void Show(string placementId, ShowOptions options)
        {
            if (!IsReady(placementId))
            {
                options?.resultCallback?.Invoke(ShowResult.Failed);
                return;
            }
            shown.Add(placementId ?? "");
            Debug.Log("Ad shown: " + (placementId ?? "default") + ", " + viewerEnds);
            options?.resultCallback?.Invoke(viewerEnds);
        }

        internal static void Reset()
        {
            ready = false;
            viewerEnds = ShowResult.Finished;
            isInitialized = false;
            shown.Clear();
        }
    }
}
