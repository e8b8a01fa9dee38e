// Stand-in for Unity's assets and what draws or plays them: Resources.Load (a ScriptableObject
// is read from its JSON file under Resources/, as JsonUtility reads it; art has no files and is a
// blank placeholder named after its path), Sprite, Texture2D, Renderer, SpriteRenderer, Camera,
// TextMesh, Animator and audio.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(Type, string), Object> _loaded = new Dictionary<(Type, string), Object>();

        static Resources()
        {
            Engine.Resetting += _loaded.Clear;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            if (_loaded.TryGetValue((type, path), out var asset)) return asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ".json");
                // A ScriptableObject with no JSON file gives null, as in Unity. But any path gives
                // a new blank Sprite, Texture2D or AudioClip, where Unity gives null for an asset
                // that does not exist. Every other type, such as GameObject, gives null here,
                // where Unity loads it.
                if (!File.Exists(file)) return null;
                var instance = ScriptableObject.CreateInstance(type);
                instance.name = Path.GetFileName(path);
                using (var json = JsonDocument.Parse(File.ReadAllText(file))) Fill(instance, json.RootElement);
                asset = instance;
            }
            else if (type == typeof(Sprite)) asset = Sprite.Placeholder(path);
            else if (type == typeof(Texture2D)) asset = new Texture2D(100, 100) { name = path };
            else if (type == typeof(AudioClip)) asset = new AudioClip { name = path };
            else return null;
            _loaded[(type, path)] = asset;
            return asset;
        }

        /// <summary>Sets the serialized fields named in a JSON object, as JsonUtility does.</summary>
        private static void Fill(object target, JsonElement json)
        {
            for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Engine.IsSerialized(f) && json.TryGetProperty(f.Name, out var value))
                        f.SetValue(target, Read(value, f.FieldType));
                }
            }
        }

        private static object Read(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            // An asset reference is read as its Resources path and loaded, whereas JsonUtility
            // writes an object reference as an instance ID.
            if (typeof(Object).IsAssignableFrom(type)) return Load(json.GetString(), type);
            if (type == typeof(string)) return json.GetString();
            if (type.IsEnum)
                return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt32());
            if (type.IsPrimitive) return type == typeof(bool) ? json.GetBoolean() : Convert.ChangeType(json.GetDouble(), type);
            if (type.IsArray)
            {
                var items = json.EnumerateArray().Select(e => Read(e, type.GetElementType())).ToList();
                var array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (var i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in json.EnumerateArray()) list.Add(Read(e, type.GetGenericArguments()[0]));
                return list;
            }
            var instance = Engine.NewInstance(type);
            Fill(instance, json);
            return instance;
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture == null ? "" : texture.name };
        }

        internal static Sprite Placeholder(string name)
        {
            var sprite = Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }

        /// <summary>The sprite's size in units times the world scale, around the position.</summary>
        public Bounds bounds
        {
            get
            {
                var sprite = (this as SpriteRenderer)?.sprite;
                var scale = transform.lossyScale;
                var size = sprite == null ? Vector3.zero
                    : new Vector3(sprite.rect.width / sprite.pixelsPerUnit * Math.Abs(scale.x), sprite.rect.height / sprite.pixelsPerUnit * Math.Abs(scale.y), 0);
                // The box is centred on the transform's position and ignores rotation and the
                // sprite's pivot, and any renderer other than a SpriteRenderer has zero size;
                // Unity's renderer bounds follow the pivot and the rotation.
                return new Bounds(transform.position, size);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
    }

    public class AudioClip : Object
    {
        /// <summary>Placeholder clips last a second.</summary>
        public float length { get; internal set; } = 1f;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        private bool _playing;
        private float _playStart;
        internal AudioClip lastOneShot;
        private float _oneShotStart = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                var now = Time.realtimeSinceStartup;
                return (_playing && (loop || now - _playStart < clip.length))
                    || (lastOneShot != null && now - _oneShotStart < lastOneShot.length);
            }
        }

        public void Play()
        {
            if (clip == null) return;
            _playing = true;
            _playStart = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            _playing = false;
            lastOneShot = null;
        }

        public void Pause()
        {
            // Pausing here forgets the play position and any one-shot, just as Stop does; in
            // Unity, Play after Pause resumes the clip where it stopped.
            Stop();
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            lastOneShot = clip;
            _oneShotStart = Time.realtimeSinceStartup;
        }
    }
}
