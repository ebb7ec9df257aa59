// Stand-in for the Unity engine, not the engine itself: what the engine takes from the device and
// the host (input, screen, network, saved prefs) and what it shows (camera, sprites, sound and
// animation, which here only print a line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    /// <summary>
    /// Mouse button 0 and its position in screen pixels (y up) are set by the host; Down and Up are
    /// true only in the frame after the press or release.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        static bool wasHeld, down, up;

        internal static void NextFrame()
        {
            down = mouseHeld && !wasHeld;
            up = !mouseHeld && wasHeld;
            wasHeld = mouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }
    }

    public static class Screen
    {
        public const int width = 1080;
        public const int height = 1920;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
            }
        }

        /// <summary>
        /// Orthographic: the screen spans twice orthographicSize in height around the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float height = 2 * orthographicSize;
            var centre = transform.position;
            return new Vector3(centre.x + (position.x / Screen.width - 0.5f) * height * Screen.width / Screen.height, centre.y + (position.y / Screen.height - 0.5f) * height, centre.z + position.z);
        }
    }

    /// <summary>
    /// Kept in a small text file, PlayerPrefs.txt in the working directory unless the host calls
    /// Load with another path (null keeps them in memory only).
    /// </summary>
    public static class PlayerPrefs
    {
        static string file = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        public static void Load(string path)
        {
            file = path;
            values = new Dictionary<string, int>();
            if (path != null && File.Exists(path))
            {
                foreach (var line in File.ReadAllLines(path).Select(l => l.Split('=')).Where(l => l.Length == 2))
                {
                    values[line[0]] = int.Parse(line[1]);
                }
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            if (values == null)
            {
                Load(file);
            }
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            GetInt(key, 0);
            values[key] = value;
            if (file != null)
            {
                File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
            }
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static int targetFrameRate;
        internal static NetworkReachability? reachability;

        /// <summary>
        /// Read from this machine's network interfaces (one up that is not loopback means local
        /// area network), unless the host has set it.
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                return reachability ?? (NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback) ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
            }
            set
            {
                reachability = value;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("warning: " + message);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Console.WriteLine("anim: " + stateName);
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
