// Stand-in for Unity's engine services and built-in components: Time, Input, Application, Debug,
// Screen, LayerMask, Resources, JsonUtility, Camera, Canvas, SpriteRenderer, Animator, audio,
// assets and the serialization attributes. Only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public enum KeyCode { None, Escape, Space }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Input for the current frame, fed by StandIn.PressKey and StandIn.Touch and cleared after it.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static Touch[] currentTouches = new Touch[0];

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool anyKeyDown { get { return keys.Count > 0; } }
        public static int touchCount { get { return currentTouches.Length; } }
        public static Touch[] touches { get { return currentTouches; } }

        internal static void Clear()
        {
            keys.Clear();
            currentTouches = new Touch[0];
        }
    }

    public enum SystemLanguage { Belarusian, English, Russian, Ukrainian }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ru": return SystemLanguage.Russian;
                    case "uk": return SystemLanguage.Ukrainian;
                    case "be": return SystemLanguage.Belarusian;
                    default: return SystemLanguage.English;
                }
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string persistentDataPath { get { return StandIn.PersistentDataPath; } }

        /// <summary>
        /// Sends OnApplicationQuit to every behaviour; the program itself goes on.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in StandIn.behaviours.Where(b => b.awoken).ToList())
                StandIn.Send(b, "OnApplicationQuit");
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, while Unity reports the real screen size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class LayerMask
    {
        private static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// Only built-in layer names resolve here; a layer added in the project gives -1, where
        /// Unity gives its index.
        /// </summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(builtIn, layerName); }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = StandIn.objects.FirstOrDefault(o => o.tag == "MainCamera" && !o.IsAsset && o.activeInHierarchy && o.GetComponent<Camera>() != null);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>
        /// A plain fixed projection: 50 pixels a world unit along x and z, the centre of the screen at the origin.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(Screen.width / 2f + position.x * 50, Screen.height / 2f + position.z * 50, position.y);
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public float speed = 1;

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }
        /// <summary>
        /// Both do nothing in this stub, unlike Unity, which fires the trigger or switches the
        /// animator state.
        /// </summary>
        public void SetTrigger(string name) { }
        public void Play(string stateName) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Plays nothing and leaves isPlaying unchanged in this stub, while Unity plays the clip
        /// once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that is not looping, whereas Unity
        /// clears it when playback ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }

        public string text { get; }
        public byte[] bytes { get; }
    }

    /// <summary>
    /// A TextAsset from the program's Resources folder, a blank Sprite named by its path, or what the
    /// host registered under the path.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path) { return Load<Object>(path); }

        public static T Load<T>(string path) where T : Object
        {
            if (StandIn.resources.TryGetValue(path, out Object registered))
                return registered as T;
            // Any path gives a new blank Sprite in this stub, where Unity returns null when no
            // sprite exists at that path.
            if (typeof(T) == typeof(Sprite))
                return new Sprite { name = path } as T;
            string folder = Path.GetDirectoryName(Path.Combine(AppContext.BaseDirectory, "Resources", path));
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(folder))
            {
                string file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
                if (file != null)
                {
                    return new TextAsset(File.ReadAllText(file)) { name = path } as T;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Hands on to Newtonsoft.Json with Unity's rules: fields only (public and [SerializeField]), enums as numbers.
    /// </summary>
    public static class JsonUtility
    {
        private class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var fields = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Object).IsAssignableFrom(f.FieldType))
                            fields.Add(f);
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
    }
}
