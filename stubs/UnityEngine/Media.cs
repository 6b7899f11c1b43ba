// Stand-in for the Unity engine: JSON of serializable objects, and plain audio, animation and art objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    // Fields as Unity serializes them (public or [SerializeField]); an engine object is written as a reference.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } },
            Converters = { new ObjectReference() },
        };

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.CreateObject ??= () => Activator.CreateInstance(info.Type, true);
            info.Properties.Clear();
            for (var t = info.Type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Engine.IsSerialized(f))
                    {
                        var property = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                        property.Get = f.GetValue;
                        property.Set = f.SetValue;
                        info.Properties.Add(property);
                    }
        }

        class ObjectReference : JsonConverter<Object>
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);
            public override Object Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o)
            {
                reader.Skip();
                return null;
            }
            public override void Write(Utf8JsonWriter writer, Object value, JsonSerializerOptions o)
            {
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", value ? value.GetInstanceID() : 0);
                writer.WriteEndObject();
            }
        }

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        /// <summary>
        /// This is a plain field that takes any number; Unity clamps an AudioSource's volume to
        /// between 0 and 1.
        /// </summary>
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// In this stub isPlaying is set and never cleared, and no sound is made; in Unity it turns
        /// false when the clip ends or Stop is called.
        /// </summary>
        public void Play() => isPlaying = true;
        // There is no sound device here: the clip it would play is printed.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) =>
            Debug.Log("PlayClipAtPoint " + (clip ? clip.name : "null") + " volume " + volume);
    }

    // States and triggers by a table that the host gives, as an animator controller would.
    public class Animator : Behaviour
    {
        public string state;
        public List<string> transitions = new List<string>();   // "From/Trigger/To"
        readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            // Here the state changes at once and follows as many transitions as the remaining
            // triggers allow; Unity's Animator only acts on a trigger during its next update.
            for (string next; (next = Next()) != null;) state = next;
        }

        string Next()
        {
            foreach (var t in transitions.Select(t => t.Split('/')))
                if (t[0] == state && triggers.Remove(t[1])) return t[2];
            return null;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state == name;
    }

    // Stops once its duration has passed since it was made.
    public class ParticleSystem : Component
    {
        public float duration = 1;
        readonly float startTime = Time.time;
        public bool isStopped => Time.time - startTime >= duration;
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public bool blocksRaycasts = true;
    }
}
