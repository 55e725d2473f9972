// Stand-in for Unity's Localization package as the scripts call it: the locales English and French, the selected one, an initialization that is done at once.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Localization
{
    public class Locale
    {
        public string LocaleName { get; set; }
    }
}

namespace UnityEngine.Localization.Settings
{
    /// <summary>
    /// The locales the project offers, in order.
    /// </summary>
    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>
        {
            new Locale { LocaleName = "English" },
            new Locale { LocaleName = "French" },
        };
    }

    /// <summary>
    /// A yieldable handle that is already complete.
    /// </summary>
    public struct AsyncOperationHandle : IEnumerator
    {
        public object Current => null;
        public bool MoveNext() => false;
        public void Reset()
        {
        }
    }

    public static class LocalizationSettings
    {
        static LocalesProvider available = new LocalesProvider();
        static Locale selected = available.Locales[0];

        static LocalizationSettings()
        {
            Engine.Resetting += () => { available = new LocalesProvider(); selected = available.Locales[0]; };
        }

        public static AsyncOperationHandle InitializationOperation => default;

        public static LocalesProvider AvailableLocales => available;

        public static Locale SelectedLocale
        {
            get => selected;
            set => selected = value;
        }
    }
}
