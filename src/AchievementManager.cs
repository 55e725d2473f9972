/*
 * Keeps one persistent component that triggers Steam achievements and logs the ones Steam reports
 * as unlocked. Achievements can be passed as Steamworks handles or as values of the nested enum,
 * which are turned into API names through a parallel string array. The first instance claims the
 * static slot and subscribes to Steam's progress event; later copies destroy themselves.
 */
using UnityEngine;
using Steamworks.Data;
using Steamworks;

public class AchievementManager : MonoBehaviour
{
    public static AchievementManager instance;

    private void Awake()
    {
        // The first instance wins and survives scene loads; any later copy is destroyed and
        // returns before subscribing, so the progress handler is registered only once.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        // Steam raises this event when an achievement's progress changes, including when it
        // unlocks.
        SteamUserStats.OnAchievementProgress += AchievementChanged;
    }

    public void AchievementChanged(Achievement ach, int currentProgress, int progress)
    {
        // State is true once the achievement is unlocked, so only unlocks are logged and plain
        // progress updates are ignored.
        if (ach.State)
        {
            Debug.Log(ach.Name + " was unlocked");
        }
    }

    public void UnlockAchievement(Achievement ach)
    {
        ach.Trigger();
    }

#region Scriptable Object
    /// <summary>
    /// Builds a fresh handle from the API name that matches the enum value, then reads its unlock
    /// state the same way as the handle overload.
    /// </summary>
    public void AchievementChanged(AchievementsEnum achievement, int currentProgress, int progress)
    {
        Achievement ach = new Achievement (achievementApiNames[(int) achievement]);
        if (ach.State)
        {
            Debug.Log(ach.Name + " was unlocked");
        }
    }

    public void UnlockAchievement(AchievementsEnum achievementToUnlock)
    {
        // The enum's integer value indexes achievementApiNames, so ActiveCamo (21) maps to
        // "ACH_STEALTHKILL".
        Achievement ach = new Achievement(achievementApiNames[(int) achievementToUnlock]);
        ach.Trigger();
    }

    /// <summary>
    /// Both this array and AchievementsEnum hold 22 entries, and position i here must belong to
    /// enum value i. Inserting or reordering in only one of them sends every later achievement to
    /// the wrong API name.
    /// </summary>
    string[] achievementApiNames = new string[]{"ACH_COMPLETE_1_SORTIE", //0
                                                "ACH_COMPLETE_3_SORTIES",
                                                "ACH_COMPLETE_6_SORTIES",
                                                "ACH_COMPLETE_10_SORTIES",
                                                "ACH_COMPLETE_25_SORTIES",
                                                "ACH_COMPLETE_50_SORTIES",
                                                "ACH_COMPLETE_100_SORTIES",

                                                "ACH_DESTROY_200_ENEMIES", //7
                                                "ACH_DESTROY_500_ENEMIES",
                                                "ACH_DESTROY_1000_ENEMIES",
                                                "ACH_DESTROY_2000_ENEMIES",

                                                "ACH_FIND_1_SECRET", //11
                                                "ACH_FIND_5_SECRETS",
                                                "ACH_FIND_10_SECRETS",
                                                "ACH_FIND_25_SECRETS",

                                                "ACH_LESSTHAN100AP", //15
                                                "ACH_NODAMAGE",
                                                "ACH_NOAMMOPICKUP",
                                                "ACH_NODASH",

                                                "ACH_DESTROY_25_ENEMIES_ENVIRONMENT",
                                                "ACH_DESTROY_100_ENEMIES_CURRENTSORTIE",
                                                "ACH_STEALTHKILL",};

    public enum AchievementsEnum
    {
        BeginnerPilot,
        AmateurPilot,
        IntermediatePilot,
        ProfessionalPilot,
        VeteranPilot,
        LegendaryPilot,
        MythicPilot,

        Hunter,
        Terminator,
        Eradicator,
        Warmonger,

        LuckyFind,
        TreasureHunter,
        Sleuth,
        TheSeeker,

        CuttingItClose,
        FlawlessCowboy,
        NotPostScarcityYet,
        VTwoSnail,

        EnvironmentallyConscious,
        Methodical,
        ActiveCamo,
    }
    #endregion
}
