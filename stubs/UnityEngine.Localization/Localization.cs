// Stand-in for Unity's Localization package as the scripts call it: the locales English and French, the selected one, an initialization that is done at once.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public LocaleIdentifier(string code)
        {
            Code = code;
        }

        public string Code { get; }

        public override string ToString() => Code;
    }

    public class Locale
    {
        public string LocaleName { get; set; }
        public LocaleIdentifier Identifier { get; set; }

        public static Locale CreateLocale(string code, string name)
        {
            return new Locale { Identifier = new LocaleIdentifier(code), LocaleName = name };
        }

        public override string ToString() => LocaleName + " (" + Identifier.Code + ")";
    }
}

namespace UnityEngine.Localization.Settings
{
    /// <summary>The locales the project offers, in order.</summary>
    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>
        {
            Locale.CreateLocale("en", "English"),
            Locale.CreateLocale("fr", "French"),
        };
    }

    /// <summary>A yieldable handle that is already complete.</summary>
    public struct AsyncOperationHandle : IEnumerator
    {
        public bool IsDone => true;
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
