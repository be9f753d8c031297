/*
 * Shows one level button on the map: Initialize copies the level's data from the current profile
 * and shows one of four state visuals, its stars and its number, and RequestLoadLevel either
 * starts that level or opens the map's lock window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace MelsaVo
{
    public class MapLevel : MonoBehaviour
    {
        [SerializeField] int id;
        [Space]
        [SerializeField] LevelData levelData;
        [Space]
        [Header("Components")]
        [SerializeField] GameObject closedStateObject;
        [Space]
        [SerializeField] GameObject openStateObject;
        [Space]
        [SerializeField] GameObject availableStateObject;
        [Space]
        [SerializeField] GameObject passedStateObject;
        [Space]
        [SerializeField] List<GameObject> starsObjects;
        [Space]
        [SerializeField] List<TMP_Text> levelNumberTexts;

        public int Id { get => id; set => id = value; }
        public LevelData LevelData { get => levelData; set => levelData = value; }
        public GameObject ClosedStateObject { get => closedStateObject; set => closedStateObject = value; }
        public GameObject OpenStateObject { get => openStateObject; set => openStateObject = value; }
        public GameObject AvailableStateObject { get => availableStateObject; set => availableStateObject = value; }
        public GameObject PassedStateObject { get => passedStateObject; set => passedStateObject = value; }
        public List<GameObject> StarsObjects { get => starsObjects; set => starsObjects = value; }
        public List<TMP_Text> LevelNumberTexts { get => levelNumberTexts; set => levelNumberTexts = value; }

        public void Initialize()
        {
            LevelData = ProfilesController.Instance.CurrentProfile.GetLevelData(Id);

            // Closed means neither open nor available, open means open but not yet available;
            // available and passed both need open plus available and differ by IsPassed. A level
            // available but not open matches none, so all four stay hidden.
            ClosedStateObject.SetActive(!LevelData.IsOpen && !LevelData.IsAvailable);
            OpenStateObject.SetActive(LevelData.IsOpen && !LevelData.IsAvailable);
            AvailableStateObject.SetActive(LevelData.IsOpen && LevelData.IsAvailable && !LevelData.IsPassed);
            PassedStateObject.SetActive(LevelData.IsOpen && LevelData.IsAvailable && LevelData.IsPassed);

            // All stars are hidden first so a reused button never keeps old stars; then the first
            // StarsCount are shown, e.g. 2 shows stars 0 and 1. StarsCount must not exceed
            // StarsObjects.Count.
            for (int i = 0; i < StarsObjects.Count; i++)
            {
                StarsObjects[i].SetActive(false);
            }
            for (int i = 0; i < LevelData.StarsCount; i++)
            {
                StarsObjects[i].SetActive(true);
            }



            for (int i = 0; i < LevelNumberTexts.Count; i++)
            {
                LevelNumberTexts[i].text = Id.ToString();
            }
        }

        /// <summary>
        /// Relies on LevelData from the last Initialize; a closed level does nothing when clicked.
        /// </summary>
        public void RequestLoadLevel()
        {
            if (LevelData.IsAvailable)
            {
                AudioController.Instance.PlaySound(AudioKey.Click1);

                ProfilesController.Instance.CurrentProfile.SetCurrentLevel(Id);
                // The current level is stored before the Gameplay scene loads.
                ScenesController.LoadSceneAsync(Scenes.Gameplay);
            }
            else
            {
                if (LevelData.IsOpen)
                {
                    MapController.Instance.LockLevelWindow.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Waits the given seconds, then runs the callback if one was passed.
        /// </summary>
        private IEnumerator Wait(float time, UnityEngine.Events.UnityAction callback)
        {
            yield return new WaitForSeconds(time);

            callback?.Invoke();
        }
    }
}
