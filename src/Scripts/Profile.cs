/*
 * Holds one player's saved state: a ProfileData record plus a list of per-level records, with
 * accessors that find entries by id or type and persist changes through ProfilesController.
 * Setters that touch ProfileData call SaveProfileData, while level changes call SaveLevelData.
 * Several lists are addressed by position with a 1-based id or level number, so id k lives at
 * element k-1. IncreaseLevel carries the progression rules: a world's first level unlocks only
 * after every level of the previous world has stars. AchieveDailyBonus and ResetDailyBonus run a
 * daily reward cycle that regenerates five entries once all are claimed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    [Serializable]
    public class Profile
    {
        /// <summary>
        /// Both fields are initialised here, so the record and list exist before any constructor
        /// body runs; Profile(name) relies on this when it writes ProfileData.Name.
        /// </summary>
        [Space]
        [SerializeField]
        private ProfileData profileData = new ProfileData();

        public ProfileData ProfileData
        {
            get
            {
                return this.profileData;
            }

            set
            {
                this.profileData = value;
            }
        }

        [Space]
        [SerializeField]
        private List<LevelData> levelsData = new List<LevelData>();

        public List<LevelData> LevelsData
        {
            get
            {
                return this.levelsData;
            }

            set
            {
                this.levelsData = value;
            }
        }

        public Profile() { }

        public Profile(string name)
        {
            this.ProfileData.Name = name;
        }

        /// <summary>
        /// Returns the first entry of the given type, or null when the profile holds none.
        /// </summary>
        public Currency GetCurrency(CurrencyTypes type)
        {
            for (int i = 0; i < this.ProfileData.Currencies.Count; i++)
            {
                if (this.ProfileData.Currencies[i].Type == type)
                    return this.ProfileData.Currencies[i];
            }

            return null;
        }

        public void AddCurrency(CurrencyTypes type, int quantity)
        {
            // Only the first entry of the type is increased. With no match nothing changes, yet
            // the profile is still saved.
            for (int i = 0; i < this.ProfileData.Currencies.Count; i++)
            {
                if (this.ProfileData.Currencies[i].Type == type)
                {
                    this.ProfileData.Currencies[i].Quantity += quantity;

                    break;
                }
            }

            ProfilesController.Instance.SaveProfileData(this);
        }

        /// <summary>
        /// Same as the type-and-quantity overload, reading both values from the given Currency; the
        /// argument object itself is not added to the list.
        /// </summary>
        public void AddCurrency(Currency currency)
        {
            for (int i = 0; i < this.ProfileData.Currencies.Count; i++)
            {
                if (this.ProfileData.Currencies[i].Type == currency.Type)
                {
                    this.ProfileData.Currencies[i].Quantity += currency.Quantity;

                    break;
                }
            }

            ProfilesController.Instance.SaveProfileData(this);
        }

        public void RemoveCurrency(CurrencyTypes type, int quantity)
        {
            // There is no break here, so the amount is taken from every entry of that type. No
            // lower bound is applied: removing 5 from 3 leaves -2.
            for (int i = 0; i < this.ProfileData.Currencies.Count; i++)
            {
                if (this.ProfileData.Currencies[i].Type == type)
                    this.ProfileData.Currencies[i].Quantity -= quantity;
            }

            ProfilesController.Instance.SaveProfileData(this);
        }

        public void RemoveCurrency(Currency currency)
        {
            for (int i = 0; i < this.ProfileData.Currencies.Count; i++)
            {
                if (this.ProfileData.Currencies[i].Type == currency.Type)
                    this.ProfileData.Currencies[i].Quantity -= currency.Quantity;
            }

            ProfilesController.Instance.SaveProfileData(this);
        }

        /// <summary>
        /// Returns the stored AchievedObject itself, so a caller that changes it edits the profile
        /// directly without a save. Returns null when the id is absent.
        /// </summary>
        public AchievedObject GetSkillEmergedStateWithId(int id)
        {
            for(int i = 0; i < this.ProfileData.SkillsEmerged.Count; i++)
            {
                if(this.ProfileData.SkillsEmerged[i].Id == id)
                {
                    return this.ProfileData.SkillsEmerged[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Saves only when the id is found; an unknown id is ignored.
        /// </summary>
        public void SetSkillEmergedStateWitId(int id, bool value)
        {
            for(int i = 0; i < this.ProfileData.SkillsEmerged.Count; i++)
            {
                if(this.ProfileData.SkillsEmerged[i].Id == id)
                {
                    this.ProfileData.SkillsEmerged[i].Achieved = value;

                    ProfilesController.Instance.SaveProfileData(this);
                    break;
                }
            }
        }

        public int GetCurrentSkillCountWithId(int id)
        {
            try
            {
                // Ids are 1-based positions: id 1 reads element 0. Any exception, such as for id 0
                // or an id past the end, yields 0 instead.
                return this.ProfileData.SkillsCount[id - 1];
            }
            catch
            {
                return 0;
            }
        }

        public void SetCurrentSkillCountWithId(int id, int value)
        {
            try
            {
                // The save follows the write inside the try, so a failed write skips the save, and
                // any failure is silently swallowed.
                this.ProfileData.SkillsCount[id - 1] = value;

                ProfilesController.Instance.SaveProfileData(this);
            }
            catch { }
        }

        public int GetCurrentSkillCooldonwTimeWithId(int id)
        {
            try
            {
                // Same 1-based lookup and 0 fallback as the skill count.
                return this.ProfileData.SkillsCooldonwTime[id - 1];
            }
            catch
            {
                return 0;
            }
        }

        public void SetCurrentSkillCooldownTimeWithId(int id, int value)
        {
            try
            {
                this.ProfileData.SkillsCooldonwTime[id - 1] = value;

                ProfilesController.Instance.SaveProfileData(this);
            }
            catch { }
        }

        public int GetCollectedWildCardsInLevelsCount(int level)
        {
            // Level numbers are 1-based, so level 1 reads element 0. Unlike the setter and
            // increment below, this has no try, so an out-of-range level throws to the caller.
            return this.ProfileData.CollectedWildCardsInLevelsCount[level - 1];
        }

        public void SetCollectedWildCardsInLevelsCount(int level, int value)
        {
            try
            {
                this.ProfileData.CollectedWildCardsInLevelsCount[level - 1] = value;

                ProfilesController.Instance.SaveProfileData(this);
            }
            catch { }
        }

        public void IncreaseColledctedWildCardsInLevelsCount(int level)
        {
            try
            {
                // Increments in place and saves; for an out-of-range level, the exception is
                // swallowed and nothing is saved.
                this.ProfileData.CollectedWildCardsInLevelsCount[level - 1]++;

                ProfilesController.Instance.SaveProfileData(this);
            }
            catch { }
        }

        public void AddWildCardToCollectedWildCards(GameplayCardState value)
        {
            // Duplicates are not checked, so the same card can be added more than once.
            this.ProfileData.CollectedWildCards.Add(value);

            ProfilesController.Instance.SaveProfileData(this);
        }

        public void RemoveWildCardFromCollectedWildCards(GameplayCardState value)
        {
            // First tries List.Remove's equality match. If that finds nothing, it falls back to
            // the first card with the same Suit and Value. Only one card is removed per call, and
            // nothing is saved when neither search matches.
            if (this.ProfileData.CollectedWildCards.Contains(value))
            {
                this.ProfileData.CollectedWildCards.Remove(value);

                ProfilesController.Instance.SaveProfileData(this);

                return;
            }

            for(int i = 0; i < this.ProfileData.CollectedWildCards.Count; i++)
            {
                if (this.ProfileData.CollectedWildCards[i].Suit == value.Suit &&
                    this.ProfileData.CollectedWildCards[i].Value == value.Value)
                {
                    this.ProfileData.CollectedWildCards.RemoveAt(i);

                    ProfilesController.Instance.SaveProfileData(this);

                    return;
                }
            }
        }

        /// <summary>
        /// Items, dialogs and tutorial pages use the same pattern as the skill states: the getter
        /// returns the first matching AchievedObject or null, and the setter changes Achieved and
        /// saves only when the id exists.
        /// </summary>
        public AchievedObject GetItemStateWithId(int id)
        {
            for (int i = 0; i < this.ProfileData.Items.Count; i++)
            {
                if (this.ProfileData.Items[i].Id == id)
                {
                    return this.ProfileData.Items[i];
                }
            }

            return null;
        }

        public void SetItemStateWithId(int id, bool value)
        {
            for (int i = 0; i < this.ProfileData.Items.Count; i++)
            {
                if (this.ProfileData.Items[i].Id == id)
                {
                    this.ProfileData.Items[i].Achieved = value;

                    ProfilesController.Instance.SaveProfileData(this);

                    break;
                }
            }
        }

        public AchievedObject GetDialogsShowedStateWithId(int id)
        {
            for (int i = 0; i < this.ProfileData.DialogsShowedStates.Count; i++)
            {
                if (this.ProfileData.DialogsShowedStates[i].Id == id)
                {
                    return this.ProfileData.DialogsShowedStates[i];
                }
            }

            return null;
        }

        public void SetDialogsShowedStateWithId(int id, bool value)
        {
            for (int i = 0; i < this.ProfileData.DialogsShowedStates.Count; i++)
            {
                if (this.ProfileData.DialogsShowedStates[i].Id == id)
                {
                    this.ProfileData.DialogsShowedStates[i].Achieved = value;

                    ProfilesController.Instance.SaveProfileData(this);

                    break;
                }
            }
        }

        public AchievedObject GetTutorialPagesOnMapStatesWithId(int id)
        {
            for (int i = 0; i < this.ProfileData.TutorialPagesOnMapShowedStates.Count; i++)
            {
                if (this.ProfileData.TutorialPagesOnMapShowedStates[i].Id == id)
                {
                    return this.ProfileData.TutorialPagesOnMapShowedStates[i];
                }
            }

            return null;
        }

        public void SetTutorialPagesOnMapStatesWithId(int id, bool value)
        {
            for (int i = 0; i < this.ProfileData.TutorialPagesOnMapShowedStates.Count; i++)
            {
                if (this.ProfileData.TutorialPagesOnMapShowedStates[i].Id == id)
                {
                    this.ProfileData.TutorialPagesOnMapShowedStates[i].Achieved = value;

                    ProfilesController.Instance.SaveProfileData(this);

                    break;
                }
            }
        }

        public LevelData GetLevelData(int id)
        {
            for (int i = 0; i < this.LevelsData.Count; i++)
            {
                if (this.LevelsData[i].Id == id)
                    return this.LevelsData[i];
            }

            return null;
        }

        /// <summary>
        /// Overwrites all four fields of the first record with this id and saves through
        /// SaveLevelData; an unknown id changes nothing.
        /// </summary>
        public void SetLevelData(int id, int starsCount, bool isOpen, bool isAvailable, bool isPassed)
        {
            for (int i = 0; i < this.LevelsData.Count; i++)
            {
                if (this.LevelsData[i].Id == id)
                {
                    this.LevelsData[i].StarsCount = starsCount;

                    this.LevelsData[i].IsOpen = isOpen;

                    this.LevelsData[i].IsAvailable = isAvailable;

                    this.LevelsData[i].IsPassed = isPassed;

                    ProfilesController.Instance.SaveLevelData(this);

                    break;
                }
            }
        }

        /// <summary>
        /// Walks the list in order and stops at the first level that is not available, returning
        /// the id of the last available level before it. With availability true, true, false, true
        /// for ids 1 to 4, the result is 2. An empty list, or an unavailable first level, gives 0.
        /// </summary>
        public int GetMaximumAvailableLevel()
        {
            int levelId = 0;

            for(int i = 0; i < this.LevelsData.Count; i++)
            {
                if (!this.LevelsData[i].IsAvailable)
                    break;
                else levelId = this.LevelsData[i].Id;
            }

            return levelId;
        }

        public int GetCurrentLevel()
        {
            return this.ProfileData.CurrentLevel;
        }

        public void SetCurrentLevel(int value)
        {
            this.ProfileData.CurrentLevel = value;

            ProfilesController.Instance.SaveProfileData(this);
        }

        /// <summary>
        /// Nothing happens once CurrentLevel has reached Game.Instance.MaximumLevel. The world
        /// loops index LevelsData by position, so position k must hold level k+1.
        /// </summary>
        public void IncreaseLevel()
        {
            if(this.ProfileData.CurrentLevel < Game.Instance.MaximumLevel)
            {
                // A level number divisible by LevelInWorldCount is the last level of its world.
                // With 10 levels per world and CurrentLevel 20, the world id is 2, and the loop
                // checks positions 10 to 19, which hold levels 11 to 20.
                if(this.ProfileData.CurrentLevel % Game.Instance.LevelInWorldCount == 0)
                {
                    int currentWorldID = this.ProfileData.CurrentLevel / Game.Instance.LevelInWorldCount;

                    int passedLevelsInWorldCount = 0;

                    for (int i = Game.Instance.LevelInWorldCount * (currentWorldID - 1); i < Game.Instance.LevelInWorldCount * currentWorldID; i++)
                    {
                        if (this.LevelsData[i].StarsCount > 0)
                            passedLevelsInWorldCount++;
                    }

                    // If every level of the world has stars, the player advances to the next
                    // world's first level, which is made open and available. Otherwise
                    // CurrentLevel stays put and the next level is only opened, not made
                    // available.
                    if(passedLevelsInWorldCount == Game.Instance.LevelInWorldCount)
                    {
                        this.ProfileData.CurrentLevel++;

                        if (!this.GetLevelData(this.ProfileData.CurrentLevel).IsAvailable)
                            this.SetLevelData(this.ProfileData.CurrentLevel, 0, true, true, false);
                    }
                    else
                    {
                        if (!this.GetLevelData(this.ProfileData.CurrentLevel + 1).IsOpen)
                            this.SetLevelData(this.ProfileData.CurrentLevel + 1, 0, true, false, false);
                    }

                    ProfilesController.Instance.SaveLevelData(this);
                }
                else
                {
                    // Within a world, the next level simply becomes current and is unlocked if it
                    // was not already available.
                    this.ProfileData.CurrentLevel++;

                    if (!this.GetLevelData(this.ProfileData.CurrentLevel).IsAvailable)
                        this.SetLevelData(this.ProfileData.CurrentLevel, 0, true, true, false);
                    else
                    {
                        // The next level was already available, so this looks for the first level
                        // that is open but not available, which is a locked world start. For level
                        // 21 with 10 levels per world, 21 / 10 gives 2, so the loop checks levels
                        // 11 to 20, the world before it. That level is unlocked when all of those
                        // have stars; either way, the search stops at the first such level.
                        for (int i = 0; i < this.LevelsData.Count; i++)
                        {
                            if (this.LevelsData[i].IsOpen && !this.LevelsData[i].IsAvailable)
                            {
                                int currentWorldID = this.LevelsData[i].Id / Game.Instance.LevelInWorldCount;

                                int passedLevelsInWorldCount = 0;

                                for (int x = Game.Instance.LevelInWorldCount * (currentWorldID - 1); x < Game.Instance.LevelInWorldCount * currentWorldID; x++)
                                {
                                    if (this.LevelsData[x].StarsCount > 0)
                                        passedLevelsInWorldCount++;
                                }

                                if (passedLevelsInWorldCount == Game.Instance.LevelInWorldCount && !this.LevelsData[i].IsAvailable)
                                {
                                    this.SetLevelData(this.LevelsData[i].Id, 0, true, true, false);

                                    break;
                                }
                                else break;
                            }
                        }
                    }

                    ProfilesController.Instance.SaveLevelData(this);
                }
            }
        }

        /// <summary>
        /// Overwrites the first entry with this id and saves; an unknown id is ignored.
        /// </summary>
        public void SetDailyBonusData(int id, bool isAchieved, DateTime timeToAvailability, DateTime timeOfReceipt)
        {
            for(int i = 0; i < this.ProfileData.DailyBonusDatas.Count; i++)
            {
                if(this.ProfileData.DailyBonusDatas[i].Id == id)
                {
                    this.ProfileData.DailyBonusDatas[i].IsAchieved = isAchieved;

                    this.ProfileData.DailyBonusDatas[i].TimeToAvailability = timeToAvailability;

                    this.ProfileData.DailyBonusDatas[i].TimeOfReceipt = timeOfReceipt;

                    ProfilesController.Instance.SaveProfileData(this);

                    break;
                }
            }
        }

        public DailyBonusData GetDailyBonusData(int id)
        {
            for(int i = 0; i < this.ProfileData.DailyBonusDatas.Count; i++)
            {
                if(this.ProfileData.DailyBonusDatas[i].Id == id)
                {
                    return this.ProfileData.DailyBonusDatas[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Only the first entry with this id that is not yet achieved is considered, and only once
        /// its TimeToAvailability is past DateTime.Now. Otherwise nothing changes, nothing is saved
        /// and the callback is not run.
        /// </summary>
        public void AchieveDailyBonus(int id, UnityAction callback)
        {
            for (int i = 0; i < this.ProfileData.DailyBonusDatas.Count; i++)
            {
                if (this.ProfileData.DailyBonusDatas[i].Id == id && !this.ProfileData.DailyBonusDatas[i].IsAchieved)
                {
                    if (this.ProfileData.DailyBonusDatas[i].TimeToAvailability.Date <= DateTime.Now.Date &&
                        this.ProfileData.DailyBonusDatas[i].TimeToAvailability < DateTime.Now)
                    {
                        this.ProfileData.DailyBonusDatas[i].IsAchieved = true;

                        this.ProfileData.DailyBonusDatas[i].TimeOfReceipt = DateTime.Now;

                        // Reschedules every entry that is still unachieved, in list order, one day
                        // apart starting from this receipt time. With entries 1 and 2 achieved and
                        // 3 to 5 open, those three become available 1, 2 and 3 days after now.
                        for(int x = 0, day = 1; x < this.ProfileData.DailyBonusDatas.Count; x++)
                        {
                            if(!this.ProfileData.DailyBonusDatas[x].IsAchieved)
                            {
                                this.ProfileData.DailyBonusDatas[x].TimeToAvailability = this.ProfileData.DailyBonusDatas[i].TimeOfReceipt.AddDays(day);

                                day++;
                            }
                        }

                        // Runs before the callback and the save, so a claim that completes the set
                        // is saved together with the fresh cycle.
                        this.ResetDailyBonus();

                        if (callback != null)
                            callback();

                        ProfilesController.Instance.SaveProfileData(this);

                        break;
                     }
                }
            }
        }

        /// <summary>
        /// Counts the achieved entries. When all are achieved, the list is replaced with five new
        /// ones, ids 1 to 5, available 1 to 5 days from now, with a default DateTime as the receipt
        /// time. An empty list also counts as fully achieved (0 equals 0) and is refilled. The
        /// method itself does not save.
        /// </summary>
        public void ResetDailyBonus()
        {
            int achievedDailyBonusCount = 0;

            for (int x = 0; x < this.ProfileData.DailyBonusDatas.Count; x++)
            {
                if (this.ProfileData.DailyBonusDatas[x].IsAchieved)
                    achievedDailyBonusCount++;
            }

            if (achievedDailyBonusCount == this.ProfileData.DailyBonusDatas.Count)
            {
                this.ProfileData.DailyBonusDatas.Clear();

                for (int i = 0; i < 5; i++)
                {
                    this.ProfileData.DailyBonusDatas.Add(new DailyBonusData(i + 1, false, DateTime.Now.AddDays(i + 1), new DateTime()));
                }
            }
        }
    }
}
