// Stand-in for UnityEngine.AnimationCurve and Keyframe: written from the scripts' calls.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A key of an AnimationCurve: a value at a time.
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>
    /// Keys sorted by time; evaluates piecewise linear, clamped to the end keys.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            foreach (Keyframe k in keys)
            {
                AddKey(k);
            }
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        /// <summary>
        /// Inserts the key in time order; -1 if a key already has that time.
        /// </summary>
        public int AddKey(Keyframe key)
        {
            int i = 0;
            while (i < keys.Length && keys[i].time < key.time)
            {
                i++;
            }
            if (i < keys.Length && keys[i].time == key.time)
            {
                return -1;
            }
            Keyframe[] grown = new Keyframe[keys.Length + 1];
            Array.Copy(keys, grown, i);
            grown[i] = key;
            Array.Copy(keys, i, grown, i + 1, keys.Length - i);
            keys = grown;
            return i;
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time < keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
