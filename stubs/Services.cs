// Stand-ins for two outside services: Unity Ads (no video is ever shown, so no reward) and Rewired's
// input players (they read the same buttons as Input).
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
        /// <summary>
        /// What Show reports. No video is shown, so it stays Skipped unless a test sets another result.
        /// </summary>
        public static ShowResult test_result = ShowResult.Skipped;

        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions options)
        {
            if (options.resultCallback != null) options.resultCallback(test_result);
        }
    }
}

namespace Rewired
{
    public class Player
    {
        public bool GetButtonDown(string action) { return UnityEngine.Input.GetButtonDown(action); }
    }

    public static class ReInput
    {
        public static PlayerHelper players = new PlayerHelper();

        public class PlayerHelper
        {
            private Player player = new Player();

            public Player GetPlayer(int id) { return player; }
        }
    }
}
