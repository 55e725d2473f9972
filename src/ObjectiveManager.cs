/*
 * Steps through an ordered list of objectives, activating one at a time and moving to the next
 * when the current one reports success. When the current objective is named "Sortie complete", it
 * records the sortie in the global stats and on Steam, saves, and after a delay shows the
 * post-game screen. Other objects can force progress, and timer calls are passed straight to the
 * stats manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveManager : MonoBehaviour
{
    [SerializeField] public List<Objective> objectives = new List<Objective>();

    Objective currentObjective;

    [SerializeField] int currentObjectiveIndex = 0;

    [Space(8)]

    [SerializeField] MenuButtonFunctions mbf;

    [SerializeField] GlobalStatsManager statsManager;

    bool startExitSequence = false;

    void Start()
    {
        if (objectives.Count is 0)
        {
            // With no objectives configured, a placeholder objective is added so the current
            // objective and its name are never null.
            currentObjective = gameObject.AddComponent<Objective>();
            currentObjective.ObjectiveName = "--No current objective--";
            objectives.Add(currentObjective);
        }
        else
        {
            // Starts from the serialized index, so a scene can begin part-way through the list.
            currentObjective = objectives[currentObjectiveIndex];
        }

        currentObjective.active = true;

        if (statsManager == null)
        {
            // Missing references are filled by searching the scene; the sortie-complete and timer
            // paths need both.
            statsManager = FindObjectOfType<GlobalStatsManager>();
        }

        if (mbf == null)
        {
            mbf = FindObjectOfType<MenuButtonFunctions>();
        }
    }

    void Update()
    {
        if (objectives[currentObjectiveIndex].active)
        {
            currentObjective = objectives[currentObjectiveIndex];
        }

        if (currentObjective.success is true)
        {
            currentObjective.active = false;

            // The last objective stays current even after it succeeds, because there is nothing to
            // move to.
            if (objectives.Count > currentObjectiveIndex + 1)
            {
                currentObjectiveIndex++;
                currentObjective = objectives[currentObjectiveIndex];
                currentObjective.active = true;
            }
        }

        // Completion is detected by the objective's name, which is what SortieComplete sets.
        if (currentObjective.ObjectiveName == "Sortie complete" && !startExitSequence)
        {
            statsManager.SortiesComplete++;
            Steamworks.SteamUserStats.SetStat("SORTIES_COMPLETE", statsManager.SortiesComplete);
            Steamworks.SteamUserStats.StoreStats();
            statsManager.SaveData();
            // The coroutine sets startExitSequence before its first wait, and StartCoroutine runs
            // it up to that point at once, so this block runs only once.
            StartCoroutine(StatsMenuExitSequence());
        }
    }

    public Objective GetCurrentObjective()
    {
        return currentObjective;
    }

    public void ProgressToNextObjective()
    {
        // Success is only flagged here; the index moves forward in the next Update.
        currentObjective.success = true;
    }

    public void ProgressToNextObjective(bool value)
    {
        currentObjective.success = value;
    }

    IEnumerator ExitSequence()
    {
        startExitSequence = true;
        // WaitForSeconds uses scaled time, so the wait does not elapse while the game is paused
        // with a time scale of 0.
        yield return new WaitForSeconds(6);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        mbf.QuitToMenu();
    }

    IEnumerator StatsMenuExitSequence()
    {
        startExitSequence = true;
        yield return new WaitForSeconds(2f);
        mbf.ExitSequence();
    }

    public void PauseTimer()
    {
        statsManager.PauseTimer();
    }

    public void ResumeTimer()
    {
        statsManager.ResumeTimer();
    }

    public float GetTimer()
    {
        return statsManager.GetTimer();
    }

    public void ResetTimer()
    {
        statsManager.ResetTimer();
    }
}
