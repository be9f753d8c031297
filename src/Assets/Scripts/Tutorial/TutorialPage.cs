/*
 * Shows a tutorial page's steps one at a time, with CurrentStep selecting which step object is
 * active. Start shows the first step; NextStep advances it, and Reset goes back to step zero. When
 * the index runs past the last step, the page fires its close event and hides itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    public class TutorialPage : MonoBehaviour
    {
        [SerializeField] int id;

        [Space, SerializeField] int levelIdToAvailable;

        [Space, SerializeField] List<TutorialStep> pageSteps;

        [Space, SerializeField] UnityEvent closePageEvent;

        [Space, HideInInspector] int currentStep;

        public int Id
        {
            get => id;
            set => id = value;
        }

        public int LevelIdToAvailable
        {
            get => levelIdToAvailable;
            private set => levelIdToAvailable = value;
        }

        public List<TutorialStep> PageSteps
        {
            get => pageSteps;
            set => pageSteps = value;
        }

        public UnityEvent ClosePageEvent
        {
            get => closePageEvent;
            set => closePageEvent = value;
        }

        public int CurrentStep
        {
            get => currentStep;
            set => currentStep = value;
        }

        private void Start()
        {
            ActivateStep();
        }

        public void NextStep()
        {
            // Increments before ActivateStep runs, so a call on the last step goes straight to
            // closing the page.
            CurrentStep++;
            ActivateStep();
        }

        private void ActivateStep()
        {
            // Every step is hidden first, so at most one step stays visible.
            for (int i = 0; i < PageSteps.Count; i++)
            {
                PageSteps[i].gameObject.SetActive(false);
            }

            // With three steps, indices 0 to 2 each show a step, and index 3 closes the page.
            if (CurrentStep < PageSteps.Count)
            {
                PageSteps[CurrentStep].gameObject.SetActive(true);
            } else
            {
                if (ClosePageEvent != null)
                {
                    ClosePageEvent.Invoke();
                }

                gameObject.SetActive(false);
            }
        }

        public void Reset()
        {
            // Only the steps are reactivated here, because ActivateStep never re-enables the
            // page's own gameObject.
            CurrentStep = 0;
            ActivateStep();
        }
    }
}
