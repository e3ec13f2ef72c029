// A stand-in for the Unity engine, written for this project: plain values for animation, rendering,
// sound, cursor, settings, logging, the inspector's attributes and the UI slider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        /// <summary>
        /// The flag stays true until it is set again, while Unity clears a trigger once a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;

        public bool GetBool(string name) => parameters.GetValueOrDefault(name);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        // Plays nothing: the speaker is a device these machines lack.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only and emptied by Engine.Reset, while Unity keeps PlayerPrefs across
        /// runs.
        /// </summary>
        internal static Dictionary<string, float> floats = new Dictionary<string, float>();

        public static float GetFloat(string key, float defaultValue) => floats.GetValueOrDefault(key, defaultValue);

        public static void SetFloat(string key, float value) => floats[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }
}
