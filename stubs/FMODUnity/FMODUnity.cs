// Stand-in for FMOD for Unity (FMODUnity, FMOD, FMOD.Studio) as the scripts call it: one-shots are printed, global parameters kept in memory; no sound plays.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_EVENT_NOTFOUND,
    }
}

namespace FMOD.Studio
{
    /// <summary>
    /// The Studio system: global parameters by name, kept for the run (across scene loads).
    /// </summary>
    public struct System
    {
        static readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        static System()
        {
            Engine.Resetting += parameters.Clear;
        }

        public RESULT setParameterByName(string name, float value, bool ignoreseekspeed = false)
        {
            Debug.Log("[FMOD] " + name + " = " + value.ToString(CultureInfo.InvariantCulture));
            parameters[name] = value;
            return RESULT.OK;
        }

        public RESULT getParameterByName(string name, out float value)
        {
            return parameters.TryGetValue(name, out value) ? RESULT.OK : RESULT.ERR_EVENT_NOTFOUND;
        }
    }
}

namespace FMODUnity
{
    /// <summary>
    /// A reference to an FMOD event, by path.
    /// </summary>
    [Serializable]
    public struct EventReference
    {
        public string Path;

        public static EventReference Find(string path)
        {
            return new EventReference { Path = path };
        }
    }

    public static class RuntimeManager
    {
        public static FMOD.Studio.System StudioSystem => default;

        public static void PlayOneShot(EventReference eventReference, Vector3 position = default)
        {
            Debug.Log("[FMOD] " + eventReference.Path);
        }

        public static void PlayOneShotAttached(EventReference eventReference, GameObject gameObject)
        {
            Debug.Log("[FMOD] " + eventReference.Path);
        }
    }
}
