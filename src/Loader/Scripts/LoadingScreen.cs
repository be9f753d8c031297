/*
 * Keeps one loading overlay that survives scene loads, plus a queue of callbacks to run when a
 * load ends. Awake publishes the most recently awakened instance as Instance and marks its object
 * to be kept across loads. Show turns the overlay on; LoadingFinished turns it off and runs each
 * queued callback once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    public class LoadingScreen : MonoBehaviour
    {
        [SerializeField] GameObject screenObject;

        private List<UnityAction> loadingFinishedActions = new List<UnityAction>();
        private static LoadingScreen instance;

        public static LoadingScreen Instance { get => instance; set => instance = value; }
        public GameObject ScreenObject { get => screenObject; set => screenObject = value; }

        private void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        public void AddLoadingFinishedAction(UnityAction action)
        {
            loadingFinishedActions.Add(action);
        }

        public void Show()
        {
            ScreenObject.SetActive(true);
        }

        public void LoadingFinished()
        {
            ScreenObject.SetActive(false);

            // A fresh list is swapped in before the callbacks run, so an action added while they
            // run waits for the next LoadingFinished instead of joining this loop.
            List<UnityAction> actions = loadingFinishedActions;
            loadingFinishedActions = new List<UnityAction>();
            for (int i = 0; i < actions.Count; i++)
            {
                actions[i].Invoke();
            }
        }
    }
}
