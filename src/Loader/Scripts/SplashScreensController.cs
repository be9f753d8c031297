/*
 * Shows a list of splash screens one after another, each for a set time, and then raises a
 * finished event. Awake publishes the instance, and Initialize starts the coroutine. Each screen
 * is turned on, held for ShowTime seconds and turned off before the next one appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    public class SplashScreensController : MonoBehaviour
    {
        [SerializeField] List<GameObject> splashScreens;
        [SerializeField] float showTime = 2;
        [Space]
        [SerializeField] UnityEvent finishedEvent;

        private static SplashScreensController instance;

        public static SplashScreensController Instance { get => instance; set => instance = value; }
        public List<GameObject> SplashScreens { get => splashScreens; set => splashScreens = value; }
        public float ShowTime { get => showTime; set => showTime = value; }
        public UnityEvent FinishedEvent { get => finishedEvent; set => finishedEvent = value; }

        private void Awake()
        {
            Instance = this;
        }

        public void Initialize()
        {
            StartCoroutine(ShowSplashScreens());
        }

        private IEnumerator ShowSplashScreens()
        {
            // With an empty list, FinishedEvent fires during Initialize itself, because a
            // coroutine runs up to its first yield as soon as it is started.
            for (int i = 0; i < SplashScreens.Count; i++)
            {
                SplashScreens[i].SetActive(true);
                // With three screens and a ShowTime of 2, FinishedEvent fires about 6 seconds
                // after Initialize.
                yield return new WaitForSeconds(ShowTime);
                SplashScreens[i].SetActive(false);
            }

            FinishedEvent.Invoke();
        }
    }
}
