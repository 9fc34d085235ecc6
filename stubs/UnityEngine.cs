// Stand-in for the Unity engine (UnityEngine): only the members this project calls. Nothing is
// drawn and no sound is made. Engine plays the engine's frame loop and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) { return obj != null && !obj.destroyed; }

        public static void Destroy(Object obj)
        {
            // Unity delays destruction to the end of the frame, sends OnDestroy and destroys a
            // GameObject's children too; this stub marks the object destroyed at once, sends
            // nothing and leaves the children in place.
            obj.destroyed = true;
            if (obj is Component component) component.gameObject.components.Remove(component);
            if (obj is GameObject gameObject)
            {
                Engine.objects.Remove(gameObject);
                gameObject.components.ForEach(c => c.destroyed = true);
            }
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public string tag;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool CompareTag(string value) { return tag == value; }

        /// <summary>
        /// In Unity this also sends OnEnable or OnDisable to the components of affected child
        /// objects and awakens scripts not yet awakened; this stub notifies only this object's own
        /// Behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            foreach (Behaviour behaviour in GetComponents<Behaviour>())
                if (behaviour.enabled) Engine.Send(behaviour, value ? "OnEnable" : "OnDisable");
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is Behaviour && activeInHierarchy)
            {
                Engine.Send(component, "Awake");
                Engine.Send(component, "OnEnable");
            }
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        /// <summary>
        /// Unity's Find also takes a path with "/" and walks the hierarchy; this stub only compares
        /// whole names.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>Calls the named method, public or not, on every component that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no component has is silently skipped here, whereas Unity's SendMessage
            // by default logs an error when nothing receives it.
            foreach (Component component in components.ToArray()) Engine.Send(component, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<IEnumerator> coroutines = new List<IEnumerator>();

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) coroutines.Add(routine);
        }

        internal void StepCoroutines()
        {
            foreach (IEnumerator routine in coroutines.ToArray())
            {
                // The slack absorbs the rounding of summed 0.02 s frames.
                if (routine.Current is WaitForSeconds wait && (wait.seconds -= Time.deltaTime) > 1e-4f) continue;
                if (!routine.MoveNext()) coroutines.Remove(routine);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localEulerAngles;
        public Transform parent;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
    }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    /// <summary>There is no device: the host sets what it would report.</summary>
    public static class Input
    {
        public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;
        public static Vector3 acceleration;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get { return Engine.FrameSeconds * timeScale; } }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool mute;
        public void PlayOneShot(AudioClip clip) { Debug.Log("AudioSource played " + clip.name); }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Resources
    {
        /// <summary>Nothing is loaded here, so there is nothing to unload.</summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Stand-in only: plays the engine's frame loop and scene loading for the host.</summary>
    public static class Engine
    {
        public const float FrameSeconds = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();

        /// <summary>Destroys every object, sending OnDestroy first, as loading another scene does.</summary>
        public static void NewScene()
        {
            List<GameObject> old = objects.ToList();
            objects.Clear();
            foreach (GameObject gameObject in old)
                foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>()) Send(behaviour, "OnDestroy");
            old.ForEach(Object.Destroy);
        }

        /// <summary>Runs n frames of 0.02 s of game time, scaled by Time.timeScale.</summary>
        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Each(b => { if (!b.started) { b.started = true; Send(b, "Start"); } });
                if (Time.timeScale > 0) Each(b => Send(b, "FixedUpdate"));
                Each(b => Send(b, "Update"));
                Each(b => b.StepCoroutines());
                Each(b => Send(b, "LateUpdate"));
            }
        }

        static void Each(Action<MonoBehaviour> step)
        {
            foreach (MonoBehaviour behaviour in objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray())
                if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy) step(behaviour);
        }

        internal static void Send(Component component, string methodName, object value = null)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (method == null) return;
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
