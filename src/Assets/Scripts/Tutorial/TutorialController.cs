/*
 * Tracks which tutorial page is shown and whether its steps are still running. EnablePage
 * activates one page by id and makes it current. The other methods act only on that current page.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    public class TutorialController : MonoBehaviour
    {
        static TutorialController instance;

        [SerializeField] private List<TutorialPage> pages;
        [SerializeField] private TutorialPage currentPage;

        public static TutorialController Instance
        {
            // Set in Awake. Unlike ProfilesController, this object is not kept across scene loads.
            get => instance;
            set => instance = value;
        }

        public List<TutorialPage> Pages
        {
            get => pages;
            set => pages = value;
        }

        public TutorialPage CurrentPage
        {
            get => currentPage;
            set => currentPage = value;
        }

        void Awake()
        {
            Instance = this;
        }

        public void Reset()
        {
            if (CurrentPage != null)
                CurrentPage.Reset();
        }

        /// <summary>
        /// Active while the current page's step index is below its step count. A null page or step
        /// list makes the access throw, and the catch turns that into false.
        /// </summary>
        public bool TutorialIsActive()
        {
            try
            {
                return CurrentPage.CurrentStep < CurrentPage.PageSteps.Count;
            }
            catch
            {
                return false;
            }
        }

        public void Skip()
        {
            // Moves the step index to the step count, which makes TutorialIsActive report false,
            // then calls the page's own NextStep.
            CurrentPage.CurrentStep = CurrentPage.PageSteps.Count;
            CurrentPage.NextStep();
        }

        /// <summary>
        /// Every page whose Id differs is hidden. If several pages share the id, the last one
        /// becomes current. If none match, all pages are hidden and CurrentPage is left unchanged.
        /// </summary>
        public void EnablePage(int id)
        {
            for (int i = 0; i < Pages.Count; i++)
            {
                if (Pages[i].Id == id)
                {
                    Pages[i].gameObject.SetActive(true);
                    CurrentPage = Pages[i];
                }
                else
                {
                    Pages[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
