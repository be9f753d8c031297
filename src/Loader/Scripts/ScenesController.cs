/*
 * Wraps scene loading. LoadSceneAsync shows the loading screen and, when the load completes, calls
 * LoadingFinished to hide it and run its queued actions; LoadScene switches scenes with no
 * overlay. LoadingScreen.Instance must already exist before an async load starts.
 */
using UnityEngine.SceneManagement;

namespace MelsaVo
{
    public static class ScenesController
    {
        public static void LoadSceneAsync(string name)
        {
            LoadingScreen.Instance.Show();
            SceneManager.LoadSceneAsync(name).completed += delegate
            {
                LoadingScreen.Instance.LoadingFinished();
            };
        }

        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
        }

        public static string GetActiveSceneName()
        {
            return SceneManager.GetActiveScene().name;
        }
    }
}
