// Stand-in for FMOD Studio and its Unity integration (FMOD.Studio, FMODUnity): it plays nothing.
// PlayOneShot prints the event that would sound; event instances and buses keep what the
// scripts set on them (started, parameters, cues, volume, mute), one bus to a path, for the host to show.
using System;
using System.Collections.Generic;
using FMOD.Studio;

namespace FMOD.Studio
{
    public class EventInstance
    {
        public string path;
        public bool started;
        public int cues;
        public readonly SortedDictionary<string, float> parameters = new();

        public void start() => started = true;
        public void triggerCue() => cues++;
        public void setParameterByName(string name, float value) => parameters[name] = value;
    }

    public class Bus
    {
        public string path;
        public float volume = 1f;
        public bool mute;

        public void setVolume(float volume) => this.volume = volume;
        public void setMute(bool mute) => this.mute = mute;
    }
}

namespace FMODUnity
{
    public class EventRefAttribute : Attribute { }

    public static class RuntimeManager
    {
        public static readonly List<EventInstance> instances = new();
        public static readonly SortedDictionary<string, Bus> buses = new();

        public static EventInstance CreateInstance(string path)
        {
            var instance = new EventInstance { path = path };
            instances.Add(instance);
            return instance;
        }

        public static Bus GetBus(string path) => buses.TryGetValue(path, out var bus) ? bus : buses[path] = new Bus { path = path };

        public static void PlayOneShot(string path) => Console.WriteLine("sound " + path);
    }
}
