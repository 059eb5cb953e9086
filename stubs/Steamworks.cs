// Stand-in for Steam's API (Steamworks): the Steam client is not here, so achievements are kept in memory.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        /// <summary>
        /// Whether the Steam client runs; a test may set it false.
        /// </summary>
        public static bool clientRunning = true;

        public static bool Init() { return clientRunning; }
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> achieved = new HashSet<string>();

        public static bool SetAchievement(string name) { achieved.Add(name); return true; }

        public static bool StoreStats()
        {
            Console.WriteLine("[Steam stores achievements: " + string.Join(", ", achieved) + "]");
            return true;
        }

        public static bool ResetAllStats(bool achievementsToo)
        {
            if (achievementsToo) achieved.Clear();
            return true;
        }

        public static bool GetAchievement(string name, out bool isAchieved)
        {
            isAchieved = achieved.Contains(name);
            return true;
        }
    }
}
