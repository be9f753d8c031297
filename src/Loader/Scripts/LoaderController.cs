/*
 * Forwards a scene name to ScenesController.LoadSceneAsync without awaiting completion.
 */
using UnityEngine;

namespace MelsaVo
{
    public class LoaderController : MonoBehaviour
    {
        public void LoadScene(string name)
        {
            ScenesController.LoadSceneAsync(name);
        }
    }
}
