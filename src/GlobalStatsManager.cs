/*
 * Holds lifetime and current-sortie counters that other scripts change through the properties,
 * plus a play timer. Saving and loading go to SaveStats, and unlocks go to AchievementManager.
 * Awake loads saved data and then keeps the first instance across scene loads, destroying later
 * copies. Update advances the timer only while it is running. It also requests the Methodical
 * achievement once 100 enemies have been killed in the current sortie.
 */
using UnityEngine;

public class GlobalStatsManager : MonoBehaviour
{
    [Header("Global Statistics")]
    [SerializeField] private int enemiesKilled;
    [SerializeField] private int objectsDestroyed;
    [SerializeField] private int playerDeaths;
    [SerializeField] private int secretsFound;
    [SerializeField] private int sortiesComplete;
    [Header("Current Sortie Statistics")]
    [SerializeField] private int enemiesKilledCurrentSortie;
    [SerializeField] private int objectsDestroyedCurrentSortie;
    [SerializeField] private int playerDeathsCurrentSortie;
    [SerializeField] private int secretsFoundCurrentSortie;
    [Header("Save Stats")]
    [SerializeField] private SaveStats saveStats;
    private AchievementManager achievementManager;

    /// <summary>
    /// Set only by the first Awake that runs; later copies destroy their own GameObject.
    /// </summary>
    public static GlobalStatsManager instance;

    #region getters/setters
    public int EnemiesKilled
    {
        get { return enemiesKilled; }
        set { enemiesKilled = value; }
    }

    public int ObjectsDestroyed
    {
        get { return objectsDestroyed; }
        set { objectsDestroyed = value; }
    }

    public int PlayerDeaths
    {
        get { return playerDeaths; }
        set { playerDeaths = value; }
    }

    public int SecretsFound
    {
        get { return secretsFound; }
        set { secretsFound = value; }
    }

    public int SortiesComplete
    {
        get { return sortiesComplete; }
        set { sortiesComplete = value; }
    }
    
    //Current sortie ones below

    public int EnemiesKilledCurrentSortie
    {
        get { return enemiesKilledCurrentSortie; }
        set { enemiesKilledCurrentSortie = value; }
    }

    public int ObjectsDestroyedCurrentSortie
    {
        get { return objectsDestroyedCurrentSortie; }
        set { objectsDestroyedCurrentSortie = value; }
    }

    public int PlayerDeathsCurrentSortie
    {
        get { return playerDeathsCurrentSortie; }
        set { playerDeathsCurrentSortie = value; }
    }

    public int SecretsFoundCurrentSortie
    {
        get { return secretsFoundCurrentSortie; }
        set { secretsFoundCurrentSortie = value; }
    }
    #endregion
    
    private void Awake()
    {
        // An inspector reference wins; otherwise a SaveStats on the same object is used.
        if (saveStats == null && GetComponent<SaveStats>())
        {
            saveStats = GetComponent<SaveStats>();
        }

        if (achievementManager == null)
        {
            achievementManager = FindObjectOfType<AchievementManager>();
        }

        // Runs before the singleton check, so a copy that is about to be destroyed still
        // initialises and loads.
        saveStats.InitializeDirectory();
        saveStats.LoadData();
        
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
    /// <summary>
    /// Seconds of scaled time; pausing keeps the value and only ResetTimer zeroes it.
    /// </summary>
    float timer = 0;
    bool isTimerRunning;
    /// <summary>
    /// Once the sortie kill count reaches 100 the unlock request repeats every frame until that
    /// count drops.
    /// </summary>
    private void Update()
    {
        if (isTimerRunning)
        {
            timer += Time.deltaTime;
        }

        if (enemiesKilledCurrentSortie >= 100)
        {
            UnlockAchievement(AchievementManager.AchievementsEnum.Methodical);
        }
    }

    public void SaveData()
    {
        saveStats.SaveData();
    }

    public void LoadData()
    {
        saveStats.LoadData();
    }

    public void SaveSortieData()
    {
    }

    /// <summary>
    /// Both overloads forward to AchievementManager, one taking a Steamworks achievement and one
    /// the game's own enum.
    /// </summary>
    public void UnlockAchievement(Steamworks.Data.Achievement ach)
    {
        achievementManager.UnlockAchievement(ach);
    }
    public void UnlockAchievement(AchievementManager.AchievementsEnum ach)
    {
        achievementManager.UnlockAchievement(ach);
    }

    #region timer methods
    public void PauseTimer()
    {
        isTimerRunning = false;
    }

    public void ResumeTimer()
    {
        isTimerRunning = true;
    }

    public float GetTimer()
    {
        // Rounds to two decimals, e.g. 12.3456 becomes 1235 and then 12.35.
        return Mathf.RoundToInt(timer * 100f) / 100f;
    }

    public void ResetTimer()
    {
        timer = 0;
    }
    #endregion
}
