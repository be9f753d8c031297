/*
 * Serializable save data for one profile: its name, currencies, unlocked skills and items, shown
 * dialogs and tutorial pages, current level, daily bonuses, and the player's options (shirt, suit,
 * volumes, fullscreen, cursor). Every list field starts as an empty list and the name as an empty
 * string, so a freshly constructed profile has no null collections. Numbers start at 0 and flags
 * at false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    [Serializable]
    public class ProfileData
	{
		/// <summary>
		/// ProfileButton selects a profile by this name.
		/// </summary>
		[SerializeField] private string name = string.Empty;
		[SerializeField] private List<Currency> currencies = new List<Currency>();
		[SerializeField] private List<AchievedObject> skillsEmerged = new List<AchievedObject>();
		/// <summary>
		/// These int lists carry no ids of their own, unlike the AchievedObject lists.
		/// </summary>
		[SerializeField] private List<int> skillsCount = new List<int>();
		[SerializeField] private List<int> skillsCooldonwTime = new List<int>();
		[SerializeField] private List<int> collectedWildCardsInLevelsCount = new List<int>();
		[SerializeField] private List<GameplayCardState> collectedWildCards = new List<GameplayCardState>();
		[SerializeField] private List<AchievedObject> items = new List<AchievedObject>();
		[SerializeField] private List<AchievedObject> dialogsShowedStates = new List<AchievedObject>();
		[SerializeField] private List<AchievedObject> tutorialPagesOnMapShowedStates = new List<AchievedObject>();
		[SerializeField] private int currentLevel;
		[SerializeField] private List<DailyBonusData> dailyBonusDatas = new List<DailyBonusData>();
		/// <summary>
		/// Shirt and suit choices are stored as plain indices; nothing here limits their range.
		/// </summary>
		[SerializeField] private int selectedShirtIndex;
		[SerializeField] private int selectedSuitIndex;
		/// <summary>
		/// A freshly constructed ProfileData starts with both volumes at 0.
		/// </summary>
		[SerializeField] private float musicVolumeValue;
		[SerializeField] private float soundVolumeValue;
		[SerializeField] private bool isFullScreenEnable;
		[SerializeField] private bool isCursorEnable;

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public List<Currency> Currencies
		{
			get { return currencies; }
			// Setters replace the whole list, so a reference taken from the old list no longer
			// reflects the profile.
			set { currencies = value; }
		}

		public List<AchievedObject> SkillsEmerged
		{
			get { return skillsEmerged; }
			set { skillsEmerged = value; }
		}

		public List<int> SkillsCount
		{
			get { return skillsCount; }
			set { skillsCount = value; }
		}

		public List<int> SkillsCooldonwTime
		{
			get { return skillsCooldonwTime; }
			set { skillsCooldonwTime = value; }
		}

		public List<int> CollectedWildCardsInLevelsCount
		{
			get { return collectedWildCardsInLevelsCount; }
			set { collectedWildCardsInLevelsCount = value; }
		}

		public List<GameplayCardState> CollectedWildCards
		{
			get { return collectedWildCards; }
			set { collectedWildCards = value; }
		}

		public List<AchievedObject> Items
		{
			get { return items; }
			set { items = value; }
		}

		public List<AchievedObject> DialogsShowedStates
		{
			get { return dialogsShowedStates; }
			set { dialogsShowedStates = value; }
		}

		public List<AchievedObject> TutorialPagesOnMapShowedStates
		{
			get { return tutorialPagesOnMapShowedStates; }
			set { tutorialPagesOnMapShowedStates = value; }
		}

		public int CurrentLevel
		{
			get { return currentLevel; }
			set { currentLevel = value; }
		}

		public List<DailyBonusData> DailyBonusDatas
		{
			get { return dailyBonusDatas; }
			set { dailyBonusDatas = value; }
		}

		public int SelectedShirtIndex
		{
			get { return selectedShirtIndex; }
			set { selectedShirtIndex = value; }
		}

		public int SelectedSuitIndex
		{
			get { return selectedSuitIndex; }
			set { selectedSuitIndex = value; }
		}

		public float MusicVolumeValue
		{
			get { return musicVolumeValue; }
			set { musicVolumeValue = value; }
		}

		public float SoundVolumeValue
		{
			get { return soundVolumeValue; }
			set { soundVolumeValue = value; }
		}

		public bool IsFullScreenEnable
		{
			get { return isFullScreenEnable; }
			set { isFullScreenEnable = value; }
		}

		public bool IsCursorEnable
		{
			get { return isCursorEnable; }
			set { isCursorEnable = value; }
		}
	}
}
