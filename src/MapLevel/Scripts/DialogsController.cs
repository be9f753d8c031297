/*
 * On the map, opens at most one story dialog per call to Initialize. The dialog chosen is the
 * first whose level is available in the current profile and that has not been shown yet, and it is
 * then marked shown in the profile. When no dialog qualifies, or when a dialog is closed, control
 * passes to the map's tutorial check.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    public class DialogsController : MonoBehaviour
    {
        [Space]
        [SerializeField] List<Window> dialogs;
        [Space]
        [SerializeField] List<int> dialogsLevels;

        private static DialogsController instance;

        public static DialogsController Instance { get => instance; set => instance = value; }
        public List<Window> Dialogs { get => dialogs; set => dialogs = value; }
        public List<int> DialogsLevels { get => dialogsLevels; set => dialogsLevels = value; }

        private void Awake()
        {
            Instance = this;
        }

        public void Initialize()
        {
            Profile profile = ProfilesController.Instance.CurrentProfile;

            // Dialogs and DialogsLevels are read by position, while profile dialog ids are that
            // position plus one. For example, index 0 checks level DialogsLevels[0] and dialog id
            // 1, so both lists need at least DialogsCount entries.
            for (int i = 0; i < Game.Instance.DialogsCount; i++)
            {
                if (profile.GetLevelData(DialogsLevels[i]).IsAvailable && !profile.GetDialogsShowedStateWithId(i + 1).Achieved)
                {
                    Dialogs[i].SetActive(true);
                    profile.SetDialogsShowedStateWithId(i + 1, true);
                    // Returning here skips the tutorial check; CloseDialog runs it once this
                    // dialog is closed.
                    return;
                }
            }

            MapController.Instance.CheckAvailableTutorial();
        }

        public void CloseDialog(Window dialog)
        {
            dialog.SetActive(false);
            MapController.Instance.CheckAvailableTutorial();
        }
    }
}
