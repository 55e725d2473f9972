/*
 * Keeps one settings object alive across scenes and applies settings. Audio levels go to FMOD
 * Studio as global parameters by name, locale changes go through Unity Localization, and vsync
 * goes to QualitySettings. On Awake it reads each audio parameter's current value, writes it back
 * and moves the matching slider to it. The game, video and control Init methods have empty bodies.
 */
using FMODUnity;
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Interactions;
using UnityEngine.UI;
using UnityEngine.Localization.Settings;

public class SettingsManager : MonoBehaviour
{
    // Singleton
    public static SettingsManager instance;

    /// <summary>
    /// This is set while a locale change is running, and ChangeLocale refuses a second request
    /// until SetLocale clears it.
    /// </summary>
    private bool active;

    // GAME SETTINGS INITIALIZED FIELDS
    [Header("Game Settings")]
    [SerializeField] private AimingMode aimingMode;
    [SerializeField] private bool enemyHealthBars;
    [SerializeField] private bool vibrationToggle;
    public enum AimingMode { Cursor, Directional }

    // AUDIO SETTINGS INITIALIZED FIELDS
    [Header("Audio Settings")]
    [SerializeField] GameObject[] audioSliderValues;
    [SerializeField] GameObject[] audioSliders;

    // VIDEO SETTINGS INITIALIZED FIELDS
    [Header("Video Settings")]
    [SerializeField] private int screenFormat;
    [SerializeField] private int resolution;
    [SerializeField] private bool vsync;
    [SerializeField] private int qualitySetting;
    [SerializeField][Range(0, 1)] private float brightness = .5f;

    // CONTROLS SETTINGS INITIALIZED FIELDS
    [Header("Controls Settings")]
    [SerializeField] private DeviceForKeyPrompts deviceKeyPrompts;
    [SerializeField] private bool rawMouseInput;
    [SerializeField] [Range(0, 15)] private float mouseSensitivity = 1.0f;

    public enum Locale {
        English, French
    }

    private void Awake()
    {
        // The first instance becomes the shared one and survives scene loads, and any later copy
        // destroys its own GameObject.
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        { 
            Destroy(this.gameObject);
        }
        InitGameSettings();
        InitAudioSettings();
        InitVideoSettings();
        InitControlSettings();
    }

    private void InitGameSettings()
    {
    }

    /// <summary>
    /// localeId is an index into LocalizationSettings.AvailableLocales.Locales, so it follows that
    /// list's order.
    /// </summary>
    public void ChangeLocale(int localeId)
    {
        if (active) return;
        StartCoroutine(SetLocale(localeId));
    }

    private IEnumerator SetLocale(int localeId)
    {
        active = true;
        // Waits for Localization to finish initializing, because the locale list may not be loaded
        // before then.
        yield return LocalizationSettings.InitializationOperation;
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[localeId];
        active = false;
    }

    //----------AUDIO SETTINGS----------
    private void InitAudioSettings()
    {
        // There are eight slots, one per bus parameter, and slider i below receives values[i], so
        // this order must match audioSliders.
        float[] values = new float[8];

        values[0] = GetParameterValue("master_volume");
        values[1] = GetParameterValue("music_volume");
        values[2] = GetParameterValue("ambience_volume");
        values[3] = GetParameterValue("environment_volume");
        values[4] = GetParameterValue("interactable_volume");
        values[5] = GetParameterValue("enemies_volume");
        values[6] = GetParameterValue("player_volume");
        values[7] = GetParameterValue("ui_volume");

        // Pushes the values just read back into FMOD through the public setters.
        SetMasterVolume(values[0]);
        SetMusicVolume(values[1]);
        SetAmbienceVolume(values[2]);
        SetEnvironmentVolume(values[3]);
        SetInteractableVolume(values[4]);
        SetNPCVolume(values[5]);
        SetPlayerVolume(values[6]);
        SetUIVolume(values[7]);

        // audioSliders needs at least eight entries, each holding a Slider component, or this loop
        // throws.
        for (int i = 0; i < values.Length; i++)
        {
            audioSliders[i].GetComponent<Slider>().value = values[i];
        }
    }

    private void SetParameterValue(string paramName, float paramValue)
    {
        RuntimeManager.StudioSystem.setParameterByName(paramName, paramValue);
    }
    private float GetParameterValue(string paramName)
    {
        RuntimeManager.StudioSystem.getParameterByName(paramName, out float paramValue);
        return paramValue;
    }

    public void SetMasterVolume(float volume)
    {
        SetParameterValue("master_volume", volume);
    }

    public void SetMusicVolume(float volume)
    {
        SetParameterValue("music_volume", volume);
    }

    public void SetAmbienceVolume(float volume)
    {
        SetParameterValue("ambience_volume", volume);
    }

    public void SetEnvironmentVolume(float volume)
    {
        SetParameterValue("environment_volume", volume);
    }
    public void SetInteractableVolume(float volume)
    {
        SetParameterValue("interactable_volume", volume);
    }

    public void SetNPCVolume(float volume)
    {
        // The NPC setter drives the enemies_volume parameter.
        SetParameterValue("enemies_volume", volume);
    }

    public void SetPlayerVolume(float volume)
    {
        SetParameterValue("player_volume", volume);
    }

    public void SetUIVolume(float volume)
    {
        SetParameterValue("ui_volume", volume);
    }
    public void SetSpeakerOptions(int speakerOption)
    {
        // The int option is passed as a float parameter value, so option 2 becomes 2.0.
        SetParameterValue("speaker_options", speakerOption);
    }

    //----------VIDEO SETTINGS----------

    private void InitVideoSettings()
    {
    }

    public void SetVSync(bool isOn)
    {
        vsync = isOn;
        // A count of 1 syncs to every vertical blank, and 0 turns vsync off.
        QualitySettings.vSyncCount = vsync ? 1 : 0;
    }

    ///----------Controls SETTINGS----------
    private void InitControlSettings()
    {
    }

    public enum DeviceForKeyPrompts { KeyboardMouse, Xbox, DualShock }
}
