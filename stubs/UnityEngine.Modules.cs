// Stand-in for Unity's UnityEngine.Events, UnityEngine.UI and UnityEngine.SceneManagement: the members this project calls.
// No layout engine: layout calls do nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        /// <summary>
        /// SetNativeSize does nothing here, while Unity sizes the RectTransform to the sprite's
        /// pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        /// <summary>
        /// Any Scene value gives the one global root list here, whereas Unity gives only that
        /// scene's roots.
        /// </summary>
        public GameObject[] GetRootGameObjects() => Engine.roots.ToArray();
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
        internal static void Loaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
    }
}
