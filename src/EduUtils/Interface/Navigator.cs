/*
 * Keeps one lazily created Navigator that loads scenes by name and keeps isLoading true from the
 * request until SceneManager reports a scene loaded.
 */
using UnityEngine.SceneManagement;

namespace EduUtils.Interface.Navigation
{
    public class Navigator
    {
        private static Navigator _instance;

        public bool isLoading { get; private set; }

        private Navigator()
        {
            // This handler clears the flag on any scene load, including loads not started through
            // LoadLevel.
            SceneManager.sceneLoaded += (scene, mode) => isLoading = false;
        }

        public static Navigator getInstance()
        {
            return _instance ??= new Navigator();
        }

        public void LoadLevel(string name)
        {
            isLoading = true;
            SceneManager.LoadScene(name);
        }
    }
}
