/*
 * Serves as the target of menu buttons and gameplay events for pausing, resuming, loading scenes,
 * quitting and showing the post-game screen. Pausing stops time by setting the time scale to 0 and
 * frees the cursor; resuming restores both. Scene loads are asynchronous, and the parameterless
 * LoadScene uses a scene name that PrepScene stored earlier.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Steamworks;

public class MenuButtonFunctions : MonoBehaviour
{
    [SerializeField] private string scene = "";
    [SerializeField] GameObject pauseMenu;
    [SerializeField] GameObject postgameMenu;

    bool isPaused = false;
    public bool IsPaused => isPaused;

    [SerializeField] UnityEvent OnPauseEvent;
    [SerializeField] UnityEvent OnPostgameEvent;

    public void Resume()
    {
        // Restores normal time and re-hides the cursor, keeping it confined to the window, so play
        // can continue.
        Time.timeScale = 1;
        ResetPause();
        pauseMenu.SetActive(false);
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.visible = false;
    }

    public void OnPause()
    {
        OnPauseEvent?.Invoke();
        // The flag is set on every call, including the closing call, where Resume clears it again.
        isPaused = true;
        bool isActive = pauseMenu.activeSelf;
        // Toggles the menu: if it was hidden, this pauses the game, and if it was shown, this
        // resumes.
        pauseMenu.SetActive(!isActive);

        if (!isActive)
        {
            Time.timeScale = 0;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        else
        {
            Resume();
        }
    }

    void ResetPause()
    {
        isPaused = false;
    }

    public void LoadScene() 
    {
        SceneManager.LoadSceneAsync(scene);
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadSceneAsync(sceneName);
    }

    public void PrepScene(string sceneName)
    {
        scene = sceneName;
    }

    public void Restart() 
    {
        // Reloads the active scene by build index; Resume then resets the time scale so the
        // reloaded scene does not start frozen.
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
        Resume();
    }

    public void QuitToMenu()
    {
        Time.timeScale = 1;
        SceneManager.LoadSceneAsync("000 MainMenu");
    }

    public void QuitGame()
    {
        // Shuts down the Steam client before the application quits.
        SteamClient.Shutdown();
        Application.Quit();
    }

    public void ExitSequence()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        OnPostgameEvent?.Invoke();
        postgameMenu.SetActive(true);
    }
}
