// Stand-in for the Unity engine, written for this project from the calls in src/; not Unity's code.

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape
    }

    public static class Time
    {
        /// <summary>
        /// Fixed here; Unity's deltaTime varies from frame to frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Input
    {
        public static float GetAxisRaw(string axisName)
        {
            return axisName == "Horizontal" ? Held("Right") - Held("Left") : Held("Up") - Held("Down");
        }

        public static bool GetButtonDown(string buttonName)
        {
            return Engine.held.Contains(buttonName) && !Engine.heldBefore.Contains(buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return !Engine.held.Contains(buttonName) && Engine.heldBefore.Contains(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetButtonDown(key.ToString());
        }

        private static float Held(string name)
        {
            return Engine.held.Contains(name) ? 1 : 0;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object, new()
        {
            // Never null, unlike Unity for a missing asset; each call returns a new empty object
            // named by the path.
            return new T { name = path };
        }
    }

    public class Camera : Component
    {
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.pending = sceneName;
        }
    }
}
