using UnityEngine;
using System.IO;

/// <summary>
/// One sortie's record, saved to and loaded from its own file under Data/, named by the sortie's
/// index.
/// </summary>
public class SortieData : MonoBehaviour
{
    [Tooltip("Name of the sortie")]
    [SerializeField] private string sortieName = "";
    public string SortieName
    {
        get => sortieName;
        set => sortieName = value;
    }

    [Tooltip("In-game index of the sortie")]
    [SerializeField] private int sortieIndex = 0;

    [Tooltip("Whether or not the sortie has been unlocked")]
    [SerializeField] private bool unlocked = false;

    [Tooltip("Name of the sortie's game scene")]
    [SerializeField] private string sceneName = "";

    [Tooltip("Par time in seconds")]
    [SerializeField] private float parTime = 180.0f;
    public float ParTime
    {
        get => parTime;
        set => parTime = value;
    }

    private float bestTime = 0.0f;
    public float BestTime
    {
        get => bestTime;
        set => bestTime = value;
    }

    private int secretsFound = 0;
    public int SecretsFound
    {
        get => secretsFound;
        set => secretsFound = value;
    }

    [Header("Object references")]
    [SerializeField] private GlobalStatsManager statsManager;

    private void Awake()
    {
        if(statsManager == null) statsManager = FindObjectOfType<GlobalStatsManager>();
    }

    private void UpdateAllStats()
    {
        // A finish slower than the saved best time keeps the saved one; 0 means none saved yet.
        bestTime = File.Exists(DataPath) ? JsonUtility.FromJson<SortieStats>(File.ReadAllText(DataPath)).f_bestTime : 0;
        if (bestTime == 0 || statsManager.GetTimer() < bestTime) bestTime = statsManager.GetTimer();
        secretsFound = statsManager.SecretsFoundCurrentSortie;
    }

    /// <summary>
    /// This sortie's save file, e.g. Data/sortieData0.json for index 0.
    /// </summary>
    private string DataPath => "Data/sortieData" + sortieIndex + ".json";

    /// <summary>
    /// Field names are the JSON keys; renaming them makes existing files load with defaults.
    /// </summary>
    public class SortieStats
    {
        public string s_sortieName;
        public int i_sortieIndex;
        public bool b_unlocked;
        public float f_bestTime;
        public int i_secretsFound;
    }

    public void SaveSortieData()
    {
        UpdateAllStats();
        SortieStats stats = new SortieStats {s_sortieName = sortieName, i_sortieIndex = sortieIndex, b_unlocked = unlocked, f_bestTime = bestTime, i_secretsFound = secretsFound};
        string json = JsonUtility.ToJson(stats);
        // Throws if the Data folder does not exist relative to the working directory.
        File.WriteAllText(DataPath, json);
    }

    public void LoadSortieData()
    {
        // Before the first save there is no file, and the values set on the object stay.
        if (!File.Exists(DataPath)) return;
        string rawData = File.ReadAllText(DataPath);
        SortieStats stats = JsonUtility.FromJson<SortieStats>(rawData);
        sortieName = stats.s_sortieName;
        sortieIndex = stats.i_sortieIndex;
        unlocked = stats.b_unlocked;
        bestTime = stats.f_bestTime;
        secretsFound = stats.i_secretsFound;
    }
}
