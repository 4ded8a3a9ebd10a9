// Stand-in for the Unity engine: what src/Inputs.cs calls and example/ needs to drive it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Position and rotation are ignored here, whereas Unity places the clone at the given
        /// pose.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name);
            foreach (var component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public bool activeSelf = true;
        internal List<Component> components = new();

        public GameObject(string name) => this.name = name;

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Transform parent;
    }

    public class RectTransform : Transform
    {
        public Vector3 localScale = new Vector3 { x = 1, y = 1, z = 1 };
    }

    public struct Vector3
    {
        public static Vector3 zero;
        public float x, y, z;
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            PlayOneShot(clip);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine("plays " + oneShot.name);
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static float horizontal, vertical;
        public static KeyCode[] keysDown = new KeyCode[0];

        /// <summary>
        /// Any name other than "Horizontal" returns the vertical value in this stub, while Unity
        /// throws for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axisName == "Horizontal" ? horizontal : vertical;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Application
    {
        public static bool quitCalled;

        public static void Quit() => quitCalled = true;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Time
    {
        public static float deltaTime;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public bool enabled = true;
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public class Scene : Object
    {
    }

    public static class SceneManager
    {
        public static Scene activeScene = new Scene();
        public static string sceneToLoad;

        public static Scene GetActiveScene() => activeScene;

        /// <summary>
        /// This only records the name, unlike Unity, which loads the scene; Program.Frame imitates
        /// the load by calling Load when it sees the name.
        /// </summary>
        public static void LoadScene(string sceneName) => sceneToLoad = sceneName;
    }
}
