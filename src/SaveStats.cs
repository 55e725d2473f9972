/*
 * Saves the global play totals from the stats manager to a JSON file in a relative Data folder and
 * reads them back. SaveData and LoadData copy the same five counters through the nested
 * GlobalStats type, which JsonUtility serializes by its public fields.
 */
using System.IO;
using UnityEngine;

public class SaveStats : MonoBehaviour
{
    [SerializeField] GlobalStatsManager statsManager;

    [SerializeField] private bool toggleDebugLog = true;

    /// <summary>
    /// Searches the scene for a stats manager if none is assigned, then makes sure the folder
    /// exists before any save.
    /// </summary>
    void Start()
    {
        if(statsManager == null)
        {
            statsManager = FindObjectOfType<GlobalStatsManager>();
        }
        InitializeDirectory();
    }

    public void InitializeDirectory()
    {
        // The path is relative, so the folder is created under the process's working directory.
        // CreateDirectory does nothing if the folder already exists.
        Directory.CreateDirectory("Data");
    }

    public void SaveData()
    {
        GlobalStats globalStats = new GlobalStats();

        globalStats.i_EnemiesKilled = statsManager.EnemiesKilled;
        globalStats.i_ObjectsDestroyed = statsManager.ObjectsDestroyed;
        globalStats.i_PlayerDeaths = statsManager.PlayerDeaths;
        globalStats.i_SecretsFound = statsManager.SecretsFound;
        globalStats.i_SortiesComplete = statsManager.SortiesComplete;


        string jsonString = JsonUtility.ToJson(globalStats);
        // Overwrites the whole file on each save.
        File.WriteAllText("Data/globalStats.json", jsonString);

        if(toggleDebugLog == true)
        {
            Debug.Log("Saved!");
        }
        
    }

    public void LoadData()
    {
        // Before the first save there is no file, and the totals stay at zero.
        if (!File.Exists("Data/globalStats.json")) return;
        GlobalStats globalStats = JsonUtility.FromJson<GlobalStats>(File.ReadAllText("Data/globalStats.json"));

        statsManager.EnemiesKilled = globalStats.i_EnemiesKilled;
        statsManager.ObjectsDestroyed = globalStats.i_ObjectsDestroyed;
        statsManager.PlayerDeaths = globalStats.i_PlayerDeaths;
        statsManager.SecretsFound = globalStats.i_SecretsFound;
        statsManager.SortiesComplete = globalStats.i_SortiesComplete;

        if(toggleDebugLog == true)
        {
            Debug.Log("Loaded!");
        }
        
    }

    public void SaveSortieData()
    {
        
    }

    /// <summary>
    /// The field names serve as the JSON keys, so a key missing from a file leaves that counter at
    /// zero after loading.
    /// </summary>
    [System.Serializable]
    public class GlobalStats
    {
        public int i_EnemiesKilled;
        public int i_ObjectsDestroyed;
        public int i_PlayerDeaths;
        public int i_SecretsFound;
        public int i_SortiesComplete;
    }
}
