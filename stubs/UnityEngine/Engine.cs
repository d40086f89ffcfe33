// Not part of Unity: the stand-in's player loop, which the host drives in Unity's place. Each Frame
// runs Start, FixedUpdate, Update and the coroutines of every active behaviour at the real pace.
using System;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private static DateTime _start = DateTime.UtcNow;
        private static DateTime _last = DateTime.UtcNow;
        internal static string sceneToLoad;

        /// <summary>Runs one frame; a scene asked for during it is loaded at its end.</summary>
        public static void Frame()
        {
            var now = DateTime.UtcNow;
            Time.deltaTime = (float)(now - _last).TotalSeconds;
            Time.time = (float)(now - _start).TotalSeconds;
            Time.frameCount++;
            _last = now;

            Each(behaviour =>
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            });
            Each(behaviour => behaviour.Send("FixedUpdate"));
            Each(behaviour => behaviour.Send("Update"));
            Each(behaviour => behaviour.StepCoroutines());

            if (sceneToLoad != null)
            {
                var scene = sceneToLoad;
                sceneToLoad = null;
                Unload();
                SceneManager.sceneBuilder(scene);
            }
        }

        /// <summary>The application goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            Each(behaviour => behaviour.Send("OnApplicationPause", paused));
        }

        /// <summary>OnApplicationQuit, PlayerPrefs saved, every object gone: what a new start finds is what was saved.</summary>
        public static void Quit()
        {
            Each(behaviour => behaviour.Send("OnApplicationQuit"));
            PlayerPrefs.Save();
            PlayerPrefs.Forget();
            Unload();
            _start = _last = DateTime.UtcNow;
            Time.time = 0f;
        }

        private static void Unload()
        {
            foreach (var behaviour in GameObject.scene.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList())
            {
                behaviour.Deactivate();
            }
            GameObject.scene.Clear();
        }

        private static void Each(Action<MonoBehaviour> action)
        {
            foreach (var behaviour in GameObject.scene.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList())
            {
                if (behaviour.live && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    action(behaviour);
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        internal static int frameCount { get; set; }
    }
}
