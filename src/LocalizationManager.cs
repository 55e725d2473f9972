/*
 * Keeps one persistent localization component across scenes and switches the selected locale by
 * index once the localization system has finished initializing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.Settings;

public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;

    public enum Locale { English, French };

    bool active = false;


    void Awake()
    {
        // The first instance survives scene loads, and any later copy destroys its whole
        // GameObject.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        else
        {
            Destroy(gameObject);
        }
    }


    public void ChangeLocale(int localeId)
    {
        // Calls made while a switch is still waiting are dropped, so coroutines never overlap.
        if (active)
        {
            return;
        }

        StartCoroutine(SetLocale(localeId));
    }

    IEnumerator SetLocale(int localeId)
    {
        active = true;
        // Waits for localization initialization, because the list of available locales is filled
        // only after it completes.
        yield return LocalizationSettings.InitializationOperation;
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[localeId];
        active = false;
    }
}
