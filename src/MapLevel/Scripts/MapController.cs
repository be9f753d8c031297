/*
 * Runs the map scene: on Start it initializes every MapLevel, scrolls toward the available ones
 * and then starts dialogs, and it gives buttons handlers to load levels or scenes, show the items
 * window, show tutorial pages and run two cheats that change the current profile. Instance is set
 * in Awake and is how MapLevel opens LockLevelWindow.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

namespace MelsaVo
{
    public class MapController : MonoBehaviour
    {
        [Space]
        [SerializeField] ScrollRectMover scrollRectMover;
        [Space]
        [SerializeField] List<MapLevel> levels;
        [Space]
        [SerializeField] Window lockLevelWindow;

        private static MapController instance;

        public static MapController Instance { get => instance; set => instance = value; }
        public ScrollRectMover ScrollRectMover { get => scrollRectMover; set => scrollRectMover = value; }
        public List<MapLevel> Levels { get => levels; set => levels = value; }
        public Window LockLevelWindow { get => lockLevelWindow; set => lockLevelWindow = value; }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // Levels are set up before dialogs start.
            Initialize();
            DialogsController.Instance.Initialize();
        }

        public void Initialize()
        {
            for (int i = 0; i < Levels.Count; i++)
            {
                Levels[i].Initialize();

                // LevelData is filled only by the Initialize call above, so this check must come
                // after it; ScrollTo is called for each available level in list order.
                if (Levels[i].LevelData.IsAvailable)
                {
                    scrollRectMover.ScrollTo(Levels[i].transform.GetComponent<RectTransform>());
                }
            }

            
        }

        public void RequestLoadLastLevel()
        {
            // Looks up the highest available level and loads it only if that level's data is
            // marked available.
            LevelData ld = ProfilesController.Instance.CurrentProfile.GetLevelData(ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel());
            if (ld.IsAvailable)
            {
                ProfilesController.Instance.CurrentProfile.SetCurrentLevel(ld.Id);
                ScenesController.LoadSceneAsync(Scenes.Gameplay);
            }
        }

        public void EnableItems(bool value)
        {
            ItemsController.Instance.EnableItemsWindow(value);
        }

        public void LoadScene(string name)
        {
            ScenesController.LoadSceneAsync(name);
        }

        /// <summary>
        /// Pages with LevelIdToAvailable 0 or with no level data are skipped. The first page whose
        /// level is available and which is not yet marked is shown, marked in the profile and ends
        /// the loop, so at most one page opens per call and none opens twice.
        /// </summary>
        public void CheckAvailableTutorial()
        {
            for (int i = 0; i < TutorialController.Instance.Pages.Count; i++)
            {
                if (TutorialController.Instance.Pages[i].LevelIdToAvailable != 0)
                {
                    LevelData ld = ProfilesController.Instance.CurrentProfile.GetLevelData(TutorialController.Instance.Pages[i].LevelIdToAvailable);
                    if (ld != null)
                    {
                        if (ld.IsAvailable)
                        {
                            if (!ProfilesController.Instance.CurrentProfile.GetTutorialPagesOnMapStatesWithId(TutorialController.Instance.Pages[i].Id).Achieved)
                            {
                                TutorialController.Instance.EnablePage(TutorialController.Instance.Pages[i].Id);

                                ProfilesController.Instance.CurrentProfile.SetTutorialPagesOnMapStatesWithId(TutorialController.Instance.Pages[i].Id, true);
                                return;
                            }
                        }
                    }
                }
            }
        }

        public void AddCurrencyCheats()
        {
            // Adds 5000 coins to the current profile.
            ProfilesController.Instance.CurrentProfile.AddCurrency(CurrencyTypes.Coins, 5000);
        }

        public void PassLastLevelCheats()
        {
            // Makes the highest available level current, then writes its data with 3 and three
            // true flags before IncreaseLevel.
            ProfilesController.Instance.CurrentProfile.SetCurrentLevel(ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel());
            ProfilesController.Instance.CurrentProfile.SetLevelData(ProfilesController.Instance.CurrentProfile.GetCurrentLevel(), 3, true, true, true);

            ProfilesController.Instance.CurrentProfile.IncreaseLevel();

            // Reloading Map makes every MapLevel read the changed profile again.
            ScenesController.LoadScene(Scenes.Map);
        }
    }
}
