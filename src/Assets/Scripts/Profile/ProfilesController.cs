/*
 * Keeps the list of player profiles and which one is current, and stores each profile as XML files
 * under Application.persistentDataPath. One shared ProfilesData file holds every profile name plus
 * the current name, and each profile adds a "<name> ProfileData" file and a "<name> LevelsData"
 * file. Start loads the name index, then loads both files for the current profile and applies its
 * cursor and screen settings. Create, delete and select each change the name index and the
 * in-memory list together, rebuild the profile buttons and window buttons, and then write the
 * changed files. The same instance drives the profiles, create and delete windows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
    public class ProfilesController : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake and kept across scene loads, so other scenes reach this controller through
		/// Instance.
		/// </summary>
		private static ProfilesController instance;

		/// <summary>
		/// Holds the stored name index and the current profile name; it is the only state written
		/// to the shared ProfilesData file.
		/// </summary>
		[Space, SerializeField] private ProfilesData profilesData;

		/// <summary>
		/// Kept in the same order as profilesData.ProfilesNames, because ResetProfilesButtonsState
		/// binds button i to Profiles[i].
		/// </summary>
		[Space, SerializeField] private List<Profile> profiles;
		[Space, SerializeField] private Profile currentProfile;

		[Space, Header("Windows"), SerializeField] Window profilesWindow;
		[SerializeField] Window createProfileWindow;
		[SerializeField] Window deleteProfileWindow;

		[Space, Header("Profiles Window"), SerializeField] private List<ProfileButton> profilesButtons;
		[SerializeField] private MultipleButtonState addProfileButtonState;
		[SerializeField] private MultipleButtonState deleteProfileButtonState;

		[Space, Header("Create Profile Window"), SerializeField] TMP_InputField profileNameInputField;
		[SerializeField] private MultipleButtonState addProfileButtonCreateProfileWindow;
		[SerializeField] private MultipleButtonState closeProfileButtonCreateProfileWindow;
		[SerializeField] private GameObject extraCreateProfileWindowTextObject;

		[Space, Header("Delete Profile Window"), SerializeField] private TMP_Text deleteProfileWindowText;

		public static ProfilesController Instance
		{
			get { return instance; }
			set { instance = value; }
		}

		public ProfilesData ProfilesData
		{
			get { return profilesData; }
			set { profilesData = value; }
		}

		public List<Profile> Profiles
		{
			get { return profiles; }
			set { profiles = value; }
		}

		public Profile CurrentProfile
		{
			get { return currentProfile; }
			set { currentProfile = value; }
		}

		public Window ProfilesWindow
		{
			get { return profilesWindow; }
			set { profilesWindow = value; }
		}

		public Window CreateProfileWindow
		{
			get { return createProfileWindow; }
			set { createProfileWindow = value; }
		}

		public Window DeleteProfileWindow
		{
			get { return deleteProfileWindow; }
			set { deleteProfileWindow = value; }
		}

		public List<ProfileButton> ProfilesButtons
		{
			get { return profilesButtons; }
			set { profilesButtons = value; }
		}

		public MultipleButtonState AddProfileButtonState
		{
			get { return addProfileButtonState; }
			set { addProfileButtonState = value; }
		}

		public MultipleButtonState DeleteProfileButtonState
		{
			get { return deleteProfileButtonState; }
			set { deleteProfileButtonState = value; }
		}

		public TMP_InputField ProfileNameInputField
		{
			get { return profileNameInputField; }
			set { profileNameInputField = value; }
		}

		public MultipleButtonState AddProfileButtonCreateProfileWindow
		{
			get { return addProfileButtonCreateProfileWindow; }
			set { addProfileButtonCreateProfileWindow = value; }
		}

		public MultipleButtonState CloseProfileButtonCreateProfileWindow
		{
			get { return closeProfileButtonCreateProfileWindow; }
			set { closeProfileButtonCreateProfileWindow = value; }
		}

		public GameObject ExtraCreateProfileWindowTextObject
		{
			get { return extraCreateProfileWindowTextObject; }
			set { extraCreateProfileWindowTextObject = value; }
		}

		public TMP_Text DeleteProfileWindowText
		{
			get { return deleteProfileWindowText; }
			set { deleteProfileWindowText = value; }
		}

		private void Awake()
		{
			// DontDestroyOnLoad keeps this object and its loaded profiles alive when
			// ScenesController loads another scene.
			instance = this;

			DontDestroyOnLoad(gameObject);
		}

		private void Start()
        {
			Initialize();
		}

		private void Initialize()
        {
			LoadProfilesData();

			// With no stored names, the create window is queued to open once the loading screen
			// finishes, and only if the Title scene is active then. The close button stays
			// disabled there, so the first profile has to be created.
			if (ProfilesData.ProfilesNames.Count <= 0)
            {
				LoadingScreen.Instance.AddLoadingFinishedAction(delegate
				{
					if (ScenesController.GetActiveSceneName() == Scenes.Title)
                    {
						EnableCreateProfileWindow(true);
					}
				});

				Cursor.SetCursor(OptionsController.Instance.DefaultCursor, Vector2.zero, CursorMode.ForceSoftware);
			}
			else
			{
				// GetProfile searches the list that LoadProfilesData just rebuilt from the stored
				// names, so the current name must be one of them.
				CurrentProfile = GetProfile(ProfilesData.CurrentProfileName);

				LoadProfileData(CurrentProfile);
				LoadLevelData(CurrentProfile);

				if (CurrentProfile.ProfileData.IsCursorEnable)
				{
					Cursor.SetCursor(OptionsController.Instance.DefaultCursor, Vector2.zero, CursorMode.ForceSoftware);
				} else
                {
					Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
				}

				if (CurrentProfile.ProfileData.IsFullScreenEnable)
				{
					// Both branches use 1366x768 and differ only in the full-screen flag saved in
					// the profile.
					Screen.SetResolution(1366, 768, true);
				} else
                {
					Screen.SetResolution(1366, 768, false);
				}
			}

			ResetProfilesButtonsState();
			ResetWindowButtonsState();
		}

		public void CreateProfile()
        {
			// Builds a new profile from the create window's input text. Every per-level,
			// per-skill, per-item, per-dialog and per-tutorial-page list is sized from
			// Game.Instance counts, so saved data lines up with those indices. The profile is
			// registered as current and the UI is refreshed before the three files are written.
			Profile profile = new Profile();
			profile.ProfileData.Name = ProfileNameInputField.text;

			// Runs once and adds one currency: the CurrencyTypes value 0, with an amount of 0.
			for (int i = 0; i < 1; i++)
			{
				profile.ProfileData.Currencies.Add(new Currency((CurrencyTypes)i, 0));
			}

			for (int i = 0; i < Game.Instance.MaximumLevel; i++)
            {
				profile.ProfileData.CollectedWildCardsInLevelsCount.Add(0);
			}

			for (int i = 0; i < Game.Instance.SkillsCount; i++)
            {
				// Skill ids are 1-based. With SkillsCount 3, this gives SkillsEmerged ids 1, 2, 3,
				// SkillsCount [1, 1, 1] and cooldowns [0, 0, 0]. Item ids below are 0-based.
				profile.ProfileData.SkillsEmerged.Add(new AchievedObject(i + 1, false));
				profile.ProfileData.SkillsCount.Add(1);
				profile.ProfileData.SkillsCooldonwTime.Add(0);
			}

			for (int i = 0; i < Game.Instance.ItemsCount; i++)
            {
				profile.ProfileData.Items.Add(new AchievedObject(i, false));
			}

			for (int i = 0; i < Game.Instance.DialogsCount; i++)
            {
				profile.ProfileData.DialogsShowedStates.Add(new AchievedObject(i + 1, false));
			}

			for (int i = 0; i < Game.Instance.TutorialPagesOnMapCount; i++)
            {
				profile.ProfileData.TutorialPagesOnMapShowedStates.Add(new AchievedObject(i + 1, false));
			}

			profile.ProfileData.SelectedShirtIndex = 1;
			profile.ProfileData.SelectedSuitIndex = 1;

			profile.ProfileData.MusicVolumeValue = 0.5f;
			profile.ProfileData.SoundVolumeValue = 0.5f;
			profile.ProfileData.IsFullScreenEnable = Screen.fullScreen;
			profile.ProfileData.IsCursorEnable = true;

			profile.ProfileData.CurrentLevel = 1;
			for (int i = 0; i < 5; i++)
            {
				// Adds five daily bonuses with ids 1 to 5, dated today plus i days, so id 1 is
				// today and id 5 is four days ahead.
				profile.ProfileData.DailyBonusDatas.Add(new DailyBonusData(i + 1, false, DateTime.Now.AddDays(i)));
			}

			// Only level 1 is created with its two first flags set. Levels 2 to MaximumLevel start
			// with every flag false and a value of 0.
			profile.LevelsData.Add(new LevelData(1, 0, true, true, false));
			for (int i = 1; i < Game.Instance.MaximumLevel; i++)
				profile.LevelsData.Add(new LevelData(i + 1, 0, false, false, false));

			// The name is also the file-name prefix, so SaveProfileData and SaveLevelData below
			// create "<name> ProfileData" and "<name> LevelsData".
			ProfilesData.ProfilesNames.Add(profile.ProfileData.Name);
			ProfilesData.CurrentProfileName = profile.ProfileData.Name;
			CurrentProfile = profile;
			Profiles.Add(profile);

			ResetProfilesButtonsState();
			ResetWindowButtonsState();

			SaveProfilesData();
			SaveProfileData(CurrentProfile);
			SaveLevelData(CurrentProfile);
		}

		/// <summary>
		/// Same steps as the parameterless CreateProfile, but the name comes from the argument
		/// rather than the input field, and there is no duplicate check here.
		/// </summary>
		public void CreateProfile(string name)
        {
			Profile profile = new Profile();
			profile.ProfileData.Name = name;

			for (int i = 0; i < 1; i++)
			{
				profile.ProfileData.Currencies.Add(new Currency((CurrencyTypes)i, 0));
			}

			for (int i = 0; i < Game.Instance.MaximumLevel; i++)
			{
				profile.ProfileData.CollectedWildCardsInLevelsCount.Add(0);
			}

			for (int i = 0; i < Game.Instance.SkillsCount; i++)
			{
				profile.ProfileData.SkillsEmerged.Add(new AchievedObject(i + 1, false));
				profile.ProfileData.SkillsCount.Add(1);
				profile.ProfileData.SkillsCooldonwTime.Add(0);
			}

			for (int i = 0; i < Game.Instance.ItemsCount; i++)
			{
				profile.ProfileData.Items.Add(new AchievedObject(i, false));
			}

			for (int i = 0; i < Game.Instance.DialogsCount; i++)
			{
				profile.ProfileData.DialogsShowedStates.Add(new AchievedObject(i + 1, false));
			}

			for (int i = 0; i < Game.Instance.TutorialPagesOnMapCount; i++)
			{
				profile.ProfileData.TutorialPagesOnMapShowedStates.Add(new AchievedObject(i + 1, false));
			}

			profile.ProfileData.SelectedShirtIndex = 1;
			profile.ProfileData.SelectedSuitIndex = 1;

			profile.ProfileData.MusicVolumeValue = 0.5f;
			profile.ProfileData.SoundVolumeValue = 0.5f;
			profile.ProfileData.IsFullScreenEnable = Screen.fullScreen;
			profile.ProfileData.IsCursorEnable = true;

			profile.ProfileData.CurrentLevel = 1;
			for (int i = 0; i < 5; i++)
			{
				// Dates here are offset by i - 2. Bonus 1 is dated two days ago, bonus 3 is today
				// and bonus 5 is two days ahead.
				profile.ProfileData.DailyBonusDatas.Add(new DailyBonusData(i + 1, false, DateTime.Now.AddDays(i - 2)));
			}

			profile.LevelsData.Add(new LevelData(1, 0, true, true, false));
			for (int i = 1; i < Game.Instance.MaximumLevel; i++)
				profile.LevelsData.Add(new LevelData(i + 1, 0, false, false, false));

			ProfilesData.ProfilesNames.Add(profile.ProfileData.Name);
			ProfilesData.CurrentProfileName = profile.ProfileData.Name;
			CurrentProfile = profile;
			Profiles.Add(profile);

			ResetProfilesButtonsState();
			ResetWindowButtonsState();

			SaveProfilesData();
			SaveProfileData(CurrentProfile);
			SaveLevelData(CurrentProfile);
		}

		/// <summary>
		/// Removes the current profile from the name index and the list, deletes its two files, and
		/// makes the first remaining profile current by reloading its files. Through the UI this
		/// runs only with more than one profile, since ResetWindowButtonsState disables the delete
		/// button at one or fewer names.
		/// </summary>
		public void DeleteProfile()
		{
			if (CurrentProfile != null)
			{
				ProfilesData.ProfilesNames.Remove(CurrentProfile.ProfileData.Name);
				Profiles.Remove(CurrentProfile);

				File.Delete(Application.persistentDataPath + "/" + CurrentProfile.ProfileData.Name + " ProfileData");
				File.Delete(Application.persistentDataPath + "/" + CurrentProfile.ProfileData.Name + " LevelsData");

				if (ProfilesData.ProfilesNames.Count > 0)
                {
					ProfilesData.CurrentProfileName = Profiles[0].ProfileData.Name;
					CurrentProfile = Profiles[0];

					LoadProfileData(CurrentProfile);
					LoadLevelData(CurrentProfile);
				}

				ResetProfilesButtonsState();
				ResetWindowButtonsState();

				// Only the name index is rewritten, because the new current profile's own files
				// were only read.
				SaveProfilesData();
			}
		}

		public void DeleteProfile(string name)
		{
			Profile profile = GetProfile(name);

			if (profile != null)
			{
				ProfilesData.ProfilesNames.Remove(profile.ProfileData.Name);
				Profiles.Remove(profile);

				File.Delete(Application.persistentDataPath + "/" + profile.ProfileData.Name + " ProfileData");
				File.Delete(Application.persistentDataPath + "/" + profile.ProfileData.Name + " LevelsData");

				// The current profile changes only when the deleted profile was the current one.
				// Deleting another profile leaves the selection and its loaded data untouched.
				if (ProfilesData.ProfilesNames.Count > 0 && profile == CurrentProfile)
                {
					ProfilesData.CurrentProfileName = Profiles[0].ProfileData.Name;
					CurrentProfile = Profiles[0];

					LoadProfileData(CurrentProfile);
					LoadLevelData(CurrentProfile);
				}

				ResetProfilesButtonsState();
				ResetWindowButtonsState();

				SaveProfilesData();
			}
		}

		/// <summary>
		/// Makes the named profile current, reloads both of its files, and saves the name index so
		/// the choice is kept on next start. The audio refresh runs after the new profile's data is
		/// in memory.
		/// </summary>
		public void SelectProfile(string name)
		{
			ProfilesData.CurrentProfileName = name;
			CurrentProfile = GetProfile(name);

			LoadProfileData(CurrentProfile);
			LoadLevelData(CurrentProfile);

			ResetProfilesButtonsState();
			ResetWindowButtonsState();

			SaveProfilesData();

			AudioController.Instance.Refresh();
		}

		/// <summary>
		/// Linear search by exact string match. It returns the first matching profile, or null when
		/// no name matches.
		/// </summary>
		public Profile GetProfile(string name)
        {
			for (int i = 0; i < Profiles.Count; i++)
            {
				if (Profiles[i].ProfileData.Name == name)
				{
					return Profiles[i];
				}
			}

			return null;
		}

		public bool ContainProfile(string name)
        {
			for (int i = 0; i < Profiles.Count; i++)
			{
				if (Profiles[i].ProfileData.Name == name)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// With DTD processing prohibited and no resolver, any DTD in a file makes the reader
		/// throw, and the catch blocks of the loaders log that error.
		/// </summary>
		private static XmlReader CreateXmlReader(Stream stream)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;

			return XmlReader.Create(stream, settings);
		}

		/// <summary>
		/// Reads the shared index and rebuilds Profiles with one Profile per stored name, in stored
		/// order. If the file is missing or unreadable, the error is logged and both fields keep
		/// their previous values.
		/// </summary>
		public void LoadProfilesData()
		{
			try
			{
				XmlSerializer formatter = new XmlSerializer(typeof(ProfilesData));
				using (FileStream stream = new FileStream(Application.persistentDataPath + "/ProfilesData", FileMode.Open, FileAccess.Read))
				using (XmlReader reader = CreateXmlReader(stream))
				{
					ProfilesData = (ProfilesData)formatter.Deserialize(reader);
				}

				Profiles = new List<Profile>();
				for (int i = 0; i < ProfilesData.ProfilesNames.Count; i++)
				{
					// LoadProfileData builds its path from profile.ProfileData.Name, so each
					// profile built here must carry its name before its files are read.
					Profiles.Add(new Profile(ProfilesData.ProfilesNames[i]));
				}
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.Message);
			}
		}

		public void LoadProfileData(Profile profile)
		{
			try
			{
				XmlSerializer formatter = new XmlSerializer(typeof(ProfileData));
				using (FileStream stream = new FileStream(Application.persistentDataPath + "/" + profile.ProfileData.Name + " ProfileData", FileMode.Open, FileAccess.Read))
				using (XmlReader reader = CreateXmlReader(stream))
				{
					// Replaces the whole ProfileData object. If the read fails, the profile keeps
					// the data it already had and only a log entry records the failure.
					profile.ProfileData = (ProfileData)formatter.Deserialize(reader);
				}
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.Message);
			}
		}

		public void LoadLevelData(Profile profile)
		{
			try
			{
				XmlSerializer formatter = new XmlSerializer(typeof(List<LevelData>));
				using (FileStream stream = new FileStream(Application.persistentDataPath + "/" + profile.ProfileData.Name + " LevelsData", FileMode.Open, FileAccess.Read))
				using (XmlReader reader = CreateXmlReader(stream))
				{
					profile.LevelsData = (List<LevelData>)formatter.Deserialize(reader);
				}
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.Message);
			}
		}

		public void SaveProfilesData()
		{
			try
			{
				XmlSerializer formatter = new XmlSerializer(typeof(ProfilesData));

				// FileMode.Create overwrites any existing file, so each save writes the full
				// current state.
				using (FileStream fs = new FileStream(Application.persistentDataPath + "/ProfilesData", FileMode.Create, FileAccess.Write))
				{
					using (StreamWriter writer = new StreamWriter(fs))
					{
						formatter.Serialize(writer, ProfilesData);
					}
				}
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.Message);
			}
		}

		public void SaveProfileData(Profile profile)
		{
			try
			{
				XmlSerializer formatter = new XmlSerializer(typeof(ProfileData));

				using (FileStream fs = new FileStream(Application.persistentDataPath + "/" + profile.ProfileData.Name + " ProfileData", FileMode.Create, FileAccess.Write))
				{
					using (StreamWriter writer = new StreamWriter(fs))
					{
						formatter.Serialize(writer, profile.ProfileData);
					}
				}
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.Message);
			}
		}

		public void SaveLevelData(Profile profile)
		{
			try
			{
				XmlSerializer formatter = new XmlSerializer(typeof(List<LevelData>));

				using (FileStream fs = new FileStream(Application.persistentDataPath + "/" + profile.ProfileData.Name + " LevelsData", FileMode.Create, FileAccess.Write))
				{
					using (StreamWriter writer = new StreamWriter(fs))
					{
						formatter.Serialize(writer, profile.LevelsData);
					}
				}
			}
			catch (Exception ex)
			{
				Debug.LogError(ex.Message);
			}
		}

		/// <summary>
		/// Buttons are rebuilt on opening only, so the window shows the current list of names.
		/// </summary>
		public void EnableProfileWindow(bool value)
        {
			ProfilesWindow.SetActive(value);

			if (value)
            {
				ResetProfilesButtonsState();
				ResetWindowButtonsState();
			}
		}

		public void EnableCreateProfileWindow(bool value)
        {
			CreateProfileWindow.SetActive(value);

			if (value)
            {
				// The default name is checked for duplicates only. Empty or spaced names are
				// rejected later, by ProfileNameInputFieldValueChanged as the text changes.
				ProfileNameInputField.text = Localizator.GetText("profile_default_name");
				ProfileNameInputField.ActivateInputField();

				if (ContainProfile(ProfileNameInputField.text) == true)
				{
					AddProfileButtonCreateProfileWindow.Disabled();
					ExtraCreateProfileWindowTextObject.SetActive(true);
				}
				else
				{
					AddProfileButtonCreateProfileWindow.Enabled();
					ExtraCreateProfileWindowTextObject.SetActive(false);
				}

				if (ProfilesData.ProfilesNames.Count <= 0)
                {
					CloseProfileButtonCreateProfileWindow.Disabled();
					return;
                }

				CloseProfileButtonCreateProfileWindow.Enabled();
			}
		}

		public void EnableDeleteProfileWindow(bool value)
		{
			if (value)
			{
				// Fills the confirmation text before showing the window, replacing the " %s"
				// placeholder with a space and the current profile's name. It requires
				// CurrentProfile to be set when value is true.
				DeleteProfileWindowText.text = Localizator.GetRegexText("profile_delete_txt", " %s", " " + CurrentProfile.ProfileData.Name);
			}

			DeleteProfileWindow.SetActive(value);
		}

		/// <summary>
		/// Clears every button, then binds the first ProfilesNames.Count buttons to Profiles in
		/// order. The button list must hold at least as many entries as there are names.
		/// </summary>
		public void ResetProfilesButtonsState()
        {
			if (ProfilesData.ProfilesNames.Count >= 0)
            {
				for (int i = 0; i < ProfilesButtons.Count; i++)
                {
					ProfilesButtons[i].Deinitialize();
				}

				for (int i = 0; i < ProfilesData.ProfilesNames.Count; i++)
				{
					ProfilesButtons[i].Initialize(Profiles[i]);
				}
			}
		}

		public void ResetWindowButtonsState()
        {
			// Adding is disabled once the name count reaches Game.Instance.MaxProfileCount.
			// Deleting is disabled at one or zero names, so the last profile cannot be removed
			// from the window.
			if (ProfilesData.ProfilesNames.Count >= Game.Instance.MaxProfileCount)
            {
				AddProfileButtonState.Disabled();
			} else
            {
				AddProfileButtonState.Enabled();
			}

			if (ProfilesData.ProfilesNames.Count <= 1)
			{
				DeleteProfileButtonState.Disabled();
			}
			else
			{
				DeleteProfileButtonState.Enabled();
			}
		}

		/// <summary>
		/// Validates the typed name. With "Ann" already stored, typing "Ann" disables Add and shows
		/// the extra text. Typing "" or "A B" disables Add and hides the text. Typing "Bob" enables
		/// Add.
		/// </summary>
		public void ProfileNameInputFieldValueChanged(string value)
        {
			if (ContainProfile(value) == true)
			{
				AddProfileButtonCreateProfileWindow.Disabled();
				ExtraCreateProfileWindowTextObject.SetActive(true);
            } else
            {
				if (value.Length <= 0 || value.Contains(" ") == true)
                {
					AddProfileButtonCreateProfileWindow.Disabled();
					ExtraCreateProfileWindowTextObject.SetActive(false);
				} else
                {
					AddProfileButtonCreateProfileWindow.Enabled();
					ExtraCreateProfileWindowTextObject.SetActive(false);
				}
			}
		}
	}
}
