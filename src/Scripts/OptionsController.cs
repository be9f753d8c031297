/*
 * Runs the options screen and keeps it in step with the current profile held by
 * ProfilesController. Awake publishes the component as a singleton that survives scene loads.
 * EnableOptionsWindows copies the stored shirt and suit choices, volumes and cursor setting into
 * the widgets before showing the window, and each widget handler writes its change back into
 * ProfileData, saves it and plays a click sound. FixedUpdate keeps the fullscreen state consistent
 * in both directions: the toggle follows the real screen mode while the window is open, and the
 * stored flag follows it while the window is closed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
    public class OptionsController : MonoBehaviour
    {
        //*********************************************************************
        // fields
        //*********************************************************************

        #region Fields

        private static OptionsController instance = null;

        #endregion Fields


        //*********************************************************************
        // properties
        //*********************************************************************

        #region Properties

        public static OptionsController Instance
        {
            // Assigned in Awake, so the last instance to wake overwrites it.
            get
            {
                return instance;
            }

            set
            {
                instance = value;
            }
        }

        [Space, Header("Other")]
        [SerializeField]
        private Texture2D defaultCursor = null;

        public Texture2D DefaultCursor
        {
            get
            {
                return this.defaultCursor;
            }

            set
            {
                this.defaultCursor = value;
            }
        }

        [Space, Header("Windows")]
        [SerializeField]
        private GameObject optionsWindowObject = null;

        public GameObject OptionsWindowObject
        {
            get
            {
                return this.optionsWindowObject;
            }

            set
            {
                this.optionsWindowObject = value;
            }
        }

        [Space, Header("Options Window")]
        [SerializeField]
        private List<GameObject> suitsBorderObjects = null;

        public List<GameObject> SuitsBorderObjects
        {
            get
            {
                return this.suitsBorderObjects;
            }

            set
            {
                this.suitsBorderObjects = value;
            }
        }

        [SerializeField]
        private List<GameObject> shirtsBorderObjects = null;

        public List<GameObject> ShirtsBorderObjects
        {
            get
            {
                return this.shirtsBorderObjects;
            }

            set
            {
                this.shirtsBorderObjects = value;
            }
        }

        [Space]
        [SerializeField]
        private Slider musicSlider = null;

        public Slider MusicSlider
        {
            get
            {
                return this.musicSlider;
            }

            set
            {
                this.musicSlider = value;
            }
        }

        [SerializeField]
        private Slider soundSlider = null;

        public Slider SoundSlider
        {
            get
            {
                return this.soundSlider;
            }

            set
            {
                this.soundSlider = value;
            }
        }

        [SerializeField]
        private Toggle fullscreenToggle = null;

        public Toggle FullscreenToggle
        {
            get
            {
                return this.fullscreenToggle;
            }

            set
            {
                this.fullscreenToggle = value;
            }
        }

        [SerializeField]
        private Toggle cursorToggle = null;

        public Toggle CursorToggle
        {
            get
            {
                return this.cursorToggle;
            }

            set
            {
                this.cursorToggle = value;
            }
        }

        #endregion Properties


        //*********************************************************************
        // unity events
        //*********************************************************************

        #region Unity Events

        private void Awake()
        {
            // Published before DontDestroyOnLoad, so other scripts can reach the controller
            // through Instance once Awake has run, and the object keeps serving later scenes.
            Instance = this;

            DontDestroyOnLoad(this.gameObject);
        }

        private void FixedUpdate()
        {
            // Runs every physics step. While the window is shown, only the widget is updated.
            // While it is hidden, the profile is saved only when its flag disagrees with
            // Screen.fullScreen, so the save happens once per change rather than on every step.
            if(this.OptionsWindowObject.activeInHierarchy)
                this.FullscreenToggle.isOn = Screen.fullScreen;
            else if (ProfilesController.Instance.CurrentProfile.ProfileData.IsFullScreenEnable != Screen.fullScreen)
            {
                ProfilesController.Instance.CurrentProfile.ProfileData.IsFullScreenEnable = Screen.fullScreen;

                ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
            }
        }

        #endregion Events


        //*********************************************************************
        // methods
        //*********************************************************************

        #region Methods

        public void SelectShirt(int index)
        {
            // Shirt indices are 1-based: index 1 lights border element 0. All borders are cleared
            // first so exactly one stays lit. An index of 0, or one above the list count, throws
            // before anything is saved.
            for(int i = 0; i < this.ShirtsBorderObjects.Count;i++)
            {
                this.ShirtsBorderObjects[i].SetActive(false);
            }

            this.ShirtsBorderObjects[index - 1].SetActive(true);

            AudioController.Instance.PlaySound(AudioKey.Click2);

            // The 1-based index is stored as given; EnableOptionsWindows subtracts 1 again when it
            // restores the border.
            ProfilesController.Instance.CurrentProfile.ProfileData.SelectedShirtIndex = index;

            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
        }

        /// <summary>
        /// Same pattern as SelectShirt, applied to the suit borders and SelectedSuitIndex.
        /// </summary>
        public void SelectSuit(int index)
        {
            for (int i = 0; i < this.SuitsBorderObjects.Count; i++)
            {
                this.SuitsBorderObjects[i].SetActive(false);
            }

            this.SuitsBorderObjects[index - 1].SetActive(true);

            AudioController.Instance.PlaySound(AudioKey.Click2);

            ProfilesController.Instance.CurrentProfile.ProfileData.SelectedSuitIndex = index;

            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
        }

        public void MusicSliderValueChanged(float value)
        {
            AudioController.Instance.PlaySound(AudioKey.Click1);

            // Stored and saved on every change, so dragging a slider triggers a click and a save
            // for each value it passes through.
            ProfilesController.Instance.CurrentProfile.ProfileData.MusicVolumeValue = value;

            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
        }

        public void SoundSliderValueChanged(float value)
        {
            AudioController.Instance.PlaySound(AudioKey.Click2);

            ProfilesController.Instance.CurrentProfile.ProfileData.SoundVolumeValue = value;

            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
        }

        public void FullscreenValueChange()
        {
            // The new flag is the inverse of the current Screen.fullScreen, not the toggle's
            // value, so each call flips the mode. The flag is saved before the screen change is
            // applied.
            ProfilesController.Instance.CurrentProfile.ProfileData.IsFullScreenEnable = !Screen.fullScreen;

            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);

            // Applies the mode together with a fixed 1366x768 resolution.
            Screen.SetResolution(1366, 768, ProfilesController.Instance.CurrentProfile.ProfileData.IsFullScreenEnable);

            AudioController.Instance.PlaySound(AudioKey.Click2);
        }

        public void CursorToggleValueChange(bool value)
        {
            // When on, the configured texture becomes a software-rendered cursor with its hotspot
            // at the texture's top-left (Vector2.zero). When off, passing null restores the system
            // cursor.
            if (value)
                Cursor.SetCursor(this.DefaultCursor, Vector2.zero, CursorMode.ForceSoftware);
            else Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);

            AudioController.Instance.PlaySound(AudioKey.Click1);

            ProfilesController.Instance.CurrentProfile.ProfileData.IsCursorEnable = value;

            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
        }
        
        public void EnableOptionsWindows(bool value)
        {
            // Only opening refreshes the widgets; closing just hides the object. Stored shirt and
            // suit indices are 1-based, so a stored 3 lights element 2, and a stored 0 would
            // throw.
            if(value)
            {
                for (int i = 0; i < this.ShirtsBorderObjects.Count; i++)
                {
                    this.ShirtsBorderObjects[i].SetActive(false);
                }

                for (int i = 0; i < this.SuitsBorderObjects.Count; i++)
                {
                    this.SuitsBorderObjects[i].SetActive(false);
                }

                this.ShirtsBorderObjects[ProfilesController.Instance.CurrentProfile.ProfileData.SelectedShirtIndex - 1].SetActive(true);

                this.SuitsBorderObjects[ProfilesController.Instance.CurrentProfile.ProfileData.SelectedSuitIndex - 1].SetActive(true);

                this.MusicSlider.value = ProfilesController.Instance.CurrentProfile.ProfileData.MusicVolumeValue;

                this.SoundSlider.value = ProfilesController.Instance.CurrentProfile.ProfileData.SoundVolumeValue;

                // Taken from the live screen mode rather than the profile, matching what
                // FixedUpdate keeps the toggle showing.
                this.FullscreenToggle.isOn = Screen.fullScreen;

                this.CursorToggle.isOn = ProfilesController.Instance.CurrentProfile.ProfileData.IsCursorEnable;
            }

            this.OptionsWindowObject.SetActive(value);
        }

        #endregion Methods
    }
}
