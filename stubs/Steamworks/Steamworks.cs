// Stand-in for the Facepunch Steamworks API the scripts call: kept in memory for the run, nothing talks to Steam.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Steamworks.Data;

namespace Steamworks
{
    /// <summary>
    /// The Steam client: Init, the callback pump and Shutdown.
    /// </summary>
    public static class SteamClient
    {
        internal static readonly Queue<Action> pending = new Queue<Action>();

        static SteamClient()
        {
            Engine.Resetting += () => { IsValid = false; pending.Clear(); };
        }

        public static bool IsValid { get; private set; }

        public static void Init(uint appid, bool asyncCallbacks = true)
        {
            Debug.Log("[Steam] Init " + appid);
            IsValid = true;
        }

        /// <summary>
        /// Delivers the callbacks queued since the last call (only while the client is valid).
        /// </summary>
        public static void RunCallbacks()
        {
            while (IsValid && pending.Count > 0)
            {
                pending.Dequeue()();
            }
        }

        public static void Shutdown()
        {
            Debug.Log("[Steam] Shutdown");
            IsValid = false;
            pending.Clear();
        }
    }

    /// <summary>
    /// The user's stats and achievements, in memory.
    /// </summary>
    public static class SteamUserStats
    {
        internal static readonly Dictionary<string, double> stats = new Dictionary<string, double>();
        internal static readonly HashSet<string> unlocked = new HashSet<string>();

        static SteamUserStats()
        {
            Engine.Resetting += () => { stats.Clear(); unlocked.Clear(); OnAchievementProgress = null; };
        }

        /// <summary>
        /// Raised (through SteamClient.RunCallbacks) when an achievement is first unlocked.
        /// </summary>
        public static event Action<Achievement, int, int> OnAchievementProgress;

        internal static void RaiseProgress(Achievement ach)
        {
            SteamClient.pending.Enqueue(() => OnAchievementProgress?.Invoke(ach, 0, 0));
        }

        public static bool SetStat(string name, int value)
        {
            Debug.Log("[Steam] SetStat " + name + " = " + value.ToString(CultureInfo.InvariantCulture));
            stats[name] = value;
            return true;
        }

        public static bool StoreStats()
        {
            Debug.Log("[Steam] StoreStats");
            return true;
        }

        public static bool ResetAll(bool includeAchievements)
        {
            Debug.Log("[Steam] ResetAll" + (includeAchievements ? " (with achievements)" : ""));
            stats.Clear();
            if (includeAchievements)
            {
                unlocked.Clear();
            }
            return true;
        }

        public static bool RequestCurrentStats()
        {
            Debug.Log("[Steam] RequestCurrentStats");
            return true;
        }
    }
}

namespace Steamworks.Data
{
    /// <summary>
    /// An achievement by API name; its state lives in SteamUserStats.
    /// </summary>
    public struct Achievement
    {
        readonly string name;

        public Achievement(string name)
        {
            this.name = name;
        }

        public string Name => name;

        public bool State => name != null && SteamUserStats.unlocked.Contains(name);

        public bool Trigger(bool apply = true)
        {
            Debug.Log("[Steam] Trigger " + name);
            if (SteamUserStats.unlocked.Add(name))
            {
                SteamUserStats.RaiseProgress(this);
            }
            return true;
        }
    }
}
