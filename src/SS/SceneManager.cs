/*
 * Each public method runs Init first, which on first use, or once its behaviour object is gone,
 * subscribes to sceneLoaded, seeds the stack with the active scene and creates
 * SceneManagerBehaviour. Scene and Popup queue a request and start the load; OnSceneLoaded matches
 * the loaded scene to a request by name and pushes it with its controller. Close pops and unloads
 * the top popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SS
{
    /// <summary>
    /// A stack of the open screens: the bottom scene, then the popups. A requested scene's
    /// controller gets OnActive(data) and OnShown() once Unity reports the scene loaded.
    /// `animation` is kept for the callers; no scene holds a transition.
    /// </summary>
    public static class SceneManager
    {
        class Entry
        {
            public string name;
            public Data data;
            public Controller controller;
        }

        /// <summary>
        /// Index 0 is the bottom scene, the last entry the top; entries join only when their load
        /// is reported.
        /// </summary>
        static List<Entry> s_Screens = new List<Entry>();
        static List<Entry> s_Requests = new List<Entry>();
        static SceneManagerBehaviour s_Behaviour;

        public static void Scene(string sceneName, bool animation = false, Data data = null)
        {
            Init();
            // A Single load replaces every scene, so the old stack and any pending popups are
            // dropped.
            s_Screens.Clear();
            s_Requests.Clear();
            // The request is queued before loading, so OnSceneLoaded finds it even if the load
            // reports inside LoadScene.
            s_Requests.Add(new Entry { name = sceneName, data = data });
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void Popup(string sceneName, bool animation = false, Data data = null)
        {
            Init();
            s_Requests.Add(new Entry { name = sceneName, data = data });
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        }

        public static void Close(bool animation = false)
        {
            Init();
            // The bottom scene is never unloaded.
            if (s_Screens.Count > 1)
            {
                // With [Stage1-1, Failed] this unloads Failed and leaves Stage1-1; with just the
                // bottom entry nothing happens.
                string sceneName = s_Screens[s_Screens.Count - 1].name;
                s_Screens.RemoveAt(s_Screens.Count - 1);
                UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(sceneName);
            }
        }

        public static void Reset(Data data = null)
        {
            Init();
            if (s_Screens.Count > 0)
            {
                Scene(s_Screens[0].name, false, data);
            }
        }

        internal static void OnKeyBack()
        {
            if (s_Screens.Count > 0 && s_Screens[s_Screens.Count - 1].controller != null)
            {
                s_Screens[s_Screens.Count - 1].controller.OnKeyBack();
            }
        }

        static void Init()
        {
            if (s_Behaviour == null)
            {
                // Removing before adding leaves one subscription when Init reruns after the
                // behaviour was destroyed.
                UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneLoaded;
                UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
                // First use, or everything was destroyed: the active scene, which the engine
                // loaded itself, becomes the bottom screen.
                s_Screens.Clear();
                s_Requests.Clear();
                string active = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
                if (!string.IsNullOrEmpty(active))
                {
                    s_Screens.Add(new Entry { name = active, controller = FindController(active) });
                }
                s_Behaviour = new GameObject("SS.SceneManager").AddComponent<SceneManagerBehaviour>();
            }
        }

        static void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
        {
            // Loads SS did not request, such as MapSelect's backs, are left alone.
            int index = s_Requests.FindIndex(r => r.name == scene.name);
            if (index >= 0)
            {
                Entry entry = s_Requests[index];
                s_Requests.RemoveAt(index);
                // Returns the first active controller in any loaded scene whose SceneName equals
                // the name, or null.
                entry.controller = FindController(scene.name);
                s_Screens.Add(entry);
                // A screen without a controller is still pushed, so Close can unload it.
                if (entry.controller != null)
                {
                    entry.controller.OnActive(entry.data);
                    entry.controller.OnShown();
                }
            }
        }

        static Controller FindController(string sceneName)
        {
            foreach (Controller controller in Object.FindObjectsOfType<Controller>())
            {
                if (controller.SceneName() == sceneName)
                {
                    return controller;
                }
            }
            return null;
        }
    }
}
