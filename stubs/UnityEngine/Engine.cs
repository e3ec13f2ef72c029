// A stand-in for the Unity engine, written for this project: the frame loop, time and input.
// Engine is the host's side: Step runs one frame, Reset empties the scene.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void Reset()
        {
            GameObject.all.Clear();
            coroutines.Clear();
            touching.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Input.Clear();
            PlayerPrefs.floats.Clear();
        }

        public static void Step(float deltaTime)
        {
            Time.time += deltaTime;
            Time.deltaTime = deltaTime;
            Time.frameCount++;
            Input.NextFrame();
            List<MonoBehaviour> behaviours = GameObject.ActiveComponents().OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (Rigidbody body in GameObject.ActiveComponents().OfType<Rigidbody>())
            {
                // Bodies move at a constant velocity, with no gravity or collision, whereas a
                // Unity Rigidbody falls under gravity by default.
                body.transform.position += body.velocity * deltaTime;
            }
            Triggers();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.enabled && b.started))
            {
                Send(behaviour, "Update");
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.frame < Time.frameCount && Time.time >= coroutine.resumeAt && !coroutine.Resume())
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        // OnTriggerStay while a trigger overlaps a solid collider of another object, OnTriggerExit once it stops.
        static void Triggers()
        {
            List<Collider> colliders = Physics.Colliders().ToList();
            // No OnTriggerEnter is sent, unlike Unity, which sends it on the first frame of
            // contact.
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>(
                from trigger in colliders.Where(c => c.isTrigger)
                from other in colliders.Where(c => !c.isTrigger && c.gameObject != trigger.gameObject)
                where Physics.Overlaps(Physics.Overlap(trigger.bounds, other.bounds))
                select (trigger, other));
            foreach ((Collider trigger, Collider other) in now)
            {
                Notify(trigger, other, "OnTriggerStay");
            }
            foreach ((Collider trigger, Collider other) in touching.Except(now))
            {
                Notify(trigger, other, "OnTriggerExit");
            }
            touching = now;
        }

        static void Notify(Collider trigger, Collider other, string message)
        {
            foreach (MonoBehaviour behaviour in trigger.gameObject.components.OfType<MonoBehaviour>())
            {
                Send(behaviour, message, other);
            }
            foreach (MonoBehaviour behaviour in other.gameObject.components.OfType<MonoBehaviour>())
            {
                Send(behaviour, message, trigger);
            }
        }

        // Messages are found by name, private ones too.
        static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        internal static int frameCount;
    }

    public static class Input
    {
        static Dictionary<string, float> axes;
        static HashSet<string> held, heldThisFrame, heldLastFrame;

        // The host's side: the axes' values and the buttons and keys held, for the frames to come.
        public static void Set(Dictionary<string, float> axes, HashSet<string> held)
        {
            Input.axes = axes;
            Input.held = held;
        }

        internal static void Clear()
        {
            Set(new Dictionary<string, float>(), new HashSet<string>());
            heldThisFrame = new HashSet<string>();
        }

        internal static void NextFrame()
        {
            heldLastFrame = heldThisFrame;
            heldThisFrame = new HashSet<string>(held);
        }

        /// <summary>
        /// Gives the value as set, with no smoothing, so it equals GetAxisRaw; Unity's GetAxis
        /// eases keyboard axes toward their target.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static bool GetButton(string buttonName) => heldThisFrame.Contains(buttonName);

        public static bool GetButtonDown(string buttonName) => GetButton(buttonName) && !heldLastFrame.Contains(buttonName);

        public static bool GetButtonUp(string buttonName) => !GetButton(buttonName) && heldLastFrame.Contains(buttonName);

        /// <summary>
        /// Reads the key as a button of the same name, and KeyCode holds only E; in Unity, keys and
        /// buttons are separate.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
    }

    public enum KeyCode
    {
        E
    }
}
