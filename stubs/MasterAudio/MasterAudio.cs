// Stand-in for DarkTonic's "Master Audio" Unity plug-in (namespace DarkTonic.MasterAudio), which no
// package registry here serves. Only the members the game scripts call are present, written from
// those call sites. There is no sound device: a sound that plays is printed as "sound: NAME" through
// UnityEngine.Host.Print, unless its bus is muted. Every sound the game plays is a sound effect on the
// bus "SE". A delayed sound is printed once its delay has passed in scaled game time.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
        // The bus every sound of the game plays on.
        private const string EffectsBus = "SE";

        // Muted buses. Static, so muting survives scene loads.
        private static readonly HashSet<string> mutedBuses = new HashSet<string>();

        // Counts down delayed sounds; created on first need and kept across scene loads.
        private static DelayedSoundRunner runner;

        public static void PlaySound(string sType)
        {
            PlaySound(sType, 1f, null, 0f);
        }

        // volumePercentage and pitch have no effect without a sound device.
        public static void PlaySound(string sType, float volumePercentage, float? pitch, float delaySoundTime)
        {
            if (delaySoundTime > 0f)
            {
                GetRunner().Add(sType, delaySoundTime);
            }
            else
            {
                Play(sType);
            }
        }

        public static void MuteBus(string busName)
        {
            mutedBuses.Add(busName);
        }

        public static void UnmuteBus(string busName)
        {
            mutedBuses.Remove(busName);
        }

        // Nothing keeps sounding here, so the only thing left to fade out is a delayed sound that has
        // not started yet: it is dropped.
        public static void FadeOutAllOfSound(string sType, float fadeTime)
        {
            if (runner != null)
            {
                runner.Remove(sType);
            }
        }

        internal static void Play(string sType)
        {
            if (mutedBuses.Contains(EffectsBus))
            {
                return;
            }
            Host.Print("sound: " + sType);
        }

        private static DelayedSoundRunner GetRunner()
        {
            // A destroyed runner compares equal to null (UnityEngine.Object's operator).
            if (runner == null)
            {
                var go = new GameObject("MasterAudio");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DelayedSoundRunner>();
            }
            return runner;
        }
    }

    // Hidden helper behaviour: counts each delayed sound down by the scaled frame time and plays it
    // when its delay is over.
    internal class DelayedSoundRunner : MonoBehaviour
    {
        private class Pending
        {
            public string Name;
            public float Remaining;
        }

        private readonly List<Pending> pending = new List<Pending>();

        public void Add(string name, float delay)
        {
            pending.Add(new Pending { Name = name, Remaining = delay });
        }

        public void Remove(string name)
        {
            pending.RemoveAll(p => p.Name == name);
        }

        private void Update()
        {
            if (pending.Count == 0)
            {
                return;
            }
            var due = new List<Pending>();
            foreach (var p in pending)
            {
                p.Remaining -= Time.deltaTime;
                // A small tolerance so float sums of the 0.02 s frames do not cost an extra frame.
                if (p.Remaining <= 0.0001f)
                {
                    due.Add(p);
                }
            }
            foreach (var p in due)
            {
                pending.Remove(p);
                MasterAudio.Play(p.Name);
            }
        }
    }
}
