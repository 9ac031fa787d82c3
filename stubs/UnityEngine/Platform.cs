// Stand-in for Unity's platform services: Input (set by the host), Application, Screen, Debug,
// Handheld, PlayerPrefs (a JSON file under Application.persistentDataPath) and the audio source
// (a speaker that records what it plays). Written for this project from its callers; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static bool _pressed;
        private static bool _wasPressed;
        private static bool _hostPressed;
        private static Vector3 _hostPosition;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>Device acceleration in g; lying still it reads one g downward.</summary>
        public static Vector3 acceleration { get; internal set; } = new Vector3(0, 0, -1);

        /// <summary>
        /// This is always 0 and GetTouch always throws, so touch paths never run; Unity reports the
        /// device's touches.
        /// </summary>
        public static int touchCount => 0;

        public static Touch GetTouch(int index)
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 is ever pressed here; Unity also reports buttons 1 and 2.
            return button == 0 && _pressed;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _pressed && !_wasPressed;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !_pressed && _wasPressed;
        }

        internal static void SetMouse(Vector3 position, bool pressed)
        {
            _hostPosition = position;
            _hostPressed = pressed;
        }

        internal static void BeginFrame()
        {
            _wasPressed = _pressed;
            _pressed = _hostPressed;
            mousePosition = _hostPosition;
        }

        internal static void Reset()
        {
            _pressed = _wasPressed = _hostPressed = false;
            acceleration = new Vector3(0, 0, -1);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is a fixed portrait one; Unity reports the real screen or window.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The PERSISTENT_DATA_PATH environment variable points it elsewhere.</summary>
        public static string persistentDataPath { get; private set; }

        internal static void Reset(string path)
        {
            targetFrameRate = -1;
            persistentDataPath = path ?? Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "board-puzzle");
            Directory.CreateDirectory(persistentDataPath);
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild => false;

        public static void LogError(object message)
        {
            EngineHost.Errors.Add(message?.ToString());
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            LogError(exception);
        }
    }

    public static class Handheld
    {
        internal static int Vibrations;

        public static void Vibrate()
        {
            Vibrations++;
        }
    }

    public static class PlayerPrefs
    {
        private static Store _store = new Store();

        private class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
            public Dictionary<string, string> Strings = new Dictionary<string, string>();
        }

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Reload()
        {
            _store = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath))
                : new Store();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return _store.Ints.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return _store.Strings.TryGetValue(key, out var v) ? v : defaultValue;
        }

        /// <summary>
        /// Each setter writes the file at once; Unity keeps changes in memory until Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            _store.Ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            _store.Strings[key] = value;
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(_store, Formatting.Indented));
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>What the speaker played: clip name and volume.</summary>
        internal static readonly List<string> Heard = new List<string>();

        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool mute;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Nothing here sets isPlaying back to false; Unity clears it when a non-looping clip
            // ends.
            isPlaying = clip != null;
            if (!loop)
            {
                Hear(clip, 1);
            }
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1)
        {
            Hear(oneShot, volumeScale);
        }

        private void Hear(AudioClip played, float volumeScale)
        {
            if (played != null && !mute && volume * volumeScale > 0)
            {
                Heard.Add($"{played.name} ({volume * volumeScale:0.##})");
            }
        }
    }
}
