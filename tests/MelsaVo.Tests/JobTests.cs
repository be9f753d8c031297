/*
 * End-to-end tests that drive the game through scripted input lines (wait, click, type, slide,
 * toggle, hover, leave, key, send) and then check the active scene, visible objects, profile data
 * and the files saved in the test folder. Each test starts from a fresh player and an empty data
 * folder through GameTest, and most first create a profile to get past the first-start prompt.
 * Some steps call controllers directly to set up state that would take many clicks, then check the
 * result through the UI.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MelsaVo.Tests
{
    public class JobTests : GameTest
    {
        [Fact]
        public void StartPlaysTheMusicShowsTheSplashScreensThenLoadsTheTitle()
        {
            Assert.Equal("English", Game.Instance.Language);
            Assert.True(Shown("Splash1"));
            Assert.True(Get<AudioSource>("GameplayTrack1").isPlaying);
            Assert.Equal(0.5f, Get<AudioSource>("ForestSounds").volume);
            // The first splash is gone after 2.1 seconds, and the title scene is active after 4.1
            // seconds in total.
            Run("wait 2.1");
            Assert.True(Shown("Splash2"));
            Assert.False(Shown("Splash1"));
            Run("wait 2");
            Assert.Equal(Scenes.Title, Engine.ActiveScene);
            // After a further 95 seconds the music has moved on from GameplayTrack1 to another
            // track that is still playing.
            Run("wait 95");
            Assert.NotEqual(AudioKey.GameplayTrack1, AudioController.Instance.CurrentTrack.Key);
            Assert.True(AudioController.Instance.CurrentTrack.Source.isPlaying);
        }

        [Fact]
        public void FirstStartAsksForAProfile()
        {
            // Five seconds covers both splash screens; with no saved profiles the create-profile
            // window opens with its close button disabled, so a profile must be made.
            Run("wait 5");
            Assert.True(Shown("CreateProfileWindow"));
            Assert.Equal("Player", Get<TMP_InputField>("ProfileNameInput").text);
            Assert.False(Get<Button>("CreateProfileClose").interactable);
            Assert.Equal("DefaultCursor", Cursor.CurrentTexture.name);
        }

        [Fact]
        public void TitleOpensAndClosesItsWindowsPlaysAndExits()
        {
            StartWithProfile();
            foreach (string window in new[] { "Extras", "Stories", "Wallpaper" })
            {
                Run("click " + window);
                Assert.True(Shown(window + "Window"));
                Run($"click {window}WindowClose");
                Assert.False(Shown(window + "Window"));
            }
            Run("click Options");
            Assert.True(Shown("OptionsWindow"));
            Run("click OptionsClose", "click Profiles");
            Assert.True(Shown("ProfilesWindow"));
            Run("click ProfilesClose", "click Play");
            Assert.Equal(Scenes.Map, Engine.ActiveScene);
            Run("click BackToTitle", "click Exit");
            Assert.True(Engine.HasQuit);
        }

        [Fact]
        public void CreatingAProfileChecksTheNameAndSavesTheDefaults()
        {
            StartWithProfile("Bob");
            Run("click Profiles", "click AddProfile");
            // Each tuple gives a name, whether Add should be enabled and whether the taken message
            // shows: Bob is taken, the empty name and a name with a space are rejected, and Ann is
            // accepted.
            foreach ((string name, bool valid, bool taken) in new[] { ("Bob", false, true), ("", false, false), ("A B", false, false), ("Ann", true, false) })
            {
                Run("type ProfileNameInput " + name);
                Assert.Equal(valid, Get<Button>("CreateProfileAdd").interactable);
                Assert.Equal(taken, Shown("NameTakenText"));
            }
            Run("click CreateProfileAdd");
            ProfileData data = Current.ProfileData;
            Assert.Equal("Ann", data.Name);
            Assert.Equal(0, Coins);
            // Counts of default entries a new profile starts with: 5 items, 4 skills, 12 dialogs,
            // 1 map tutorial page, 5 daily bonuses and 200 levels.
            Assert.Equal((5, 4, 12, 1, 5, 200), (data.Items.Count, data.SkillsEmerged.Count, data.DialogsShowedStates.Count,
                data.TutorialPagesOnMapShowedStates.Count, data.DailyBonusDatas.Count, Current.LevelsData.Count));
            // Level 1 starts available while level 2 is not yet open.
            Assert.Equal((true, false), (Current.GetLevelData(1).IsAvailable, Current.GetLevelData(2).IsOpen));
            Assert.Equal((1, 1, 0.5f, 0.5f), (data.SelectedShirtIndex, data.SelectedSuitIndex, data.MusicVolumeValue, data.SoundVolumeValue));
            // Saving writes one shared ProfilesData file plus two files per profile, each prefixed
            // with the profile's name.
            Assert.All(new[] { "ProfilesData", "Ann ProfileData", "Ann LevelsData" }, file => Assert.True(File.Exists(Saved(file))));
        }

        [Fact]
        public void ProfilesWindowListsSelectsAndLimitsTheProfiles()
        {
            StartWithProfile("Bob");
            Run("click Profiles");
            // Delete is disabled while only one profile exists.
            Assert.False(Get<Button>("DeleteProfile").interactable);
            Run("click AddProfile", "type ProfileNameInput Ann", "click CreateProfileAdd");
            Assert.Equal(("Bob", "Ann"), (Get<TMP_Text>("Profile1").text, Get<TMP_Text>("Profile2").text));
            Assert.True(Get<Button>("DeleteProfile").interactable);
            // Selecting a profile makes it current, marks it in the list and records it as
            // CurrentProfileName in ProfilesData.
            Run("click Profile1");
            Assert.Equal("Bob", Current.ProfileData.Name);
            Assert.Equal(new[] { "Profile1Current" }, Children("Profile1"));
            Assert.Contains("<CurrentProfileName>Bob<", File.ReadAllText(Saved("ProfilesData")));
            Run("click AddProfile", "type ProfileNameInput Cy", "click CreateProfileAdd");
            Assert.True(Get<Button>("AddProfile").interactable);
            // After Di the list holds four profiles and the Add button turns off.
            Run("click AddProfile", "type ProfileNameInput Di", "click CreateProfileAdd");
            Assert.False(Get<Button>("AddProfile").interactable);
        }

        [Fact]
        public void DeletingAProfileAsksThenMakesTheFirstRemainingCurrent()
        {
            StartWithProfile("Bob");
            // Delete acts on the current profile, which is Ann because she was just created.
            Run("click Profiles", "click AddProfile", "type ProfileNameInput Ann", "click CreateProfileAdd", "click DeleteProfile");
            Assert.Equal("Delete the profile Ann?", Get<TMP_Text>("DeleteProfileText").text);
            Run("click DeleteProfileYes");
            Assert.False(File.Exists(Saved("Ann ProfileData")));
            Assert.Equal("Bob", Current.ProfileData.Name);
            Assert.False(Shown("Profile2"));
            Assert.DoesNotContain("Ann", File.ReadAllText(Saved("ProfilesData")));

            // Second part: coins go to Bob, Cy and Ann are created and the game restarts, so
            // deleting Cy leaves Ann current; deleting Ann then falls back to Bob, the first
            // remaining profile, and his 70 coins show the switch.
            Current.AddCurrency(CurrencyTypes.Coins, 70);
            ProfilesController.Instance.CreateProfile("Cy");
            Run("click AddProfile", "type ProfileNameInput Ann", "click CreateProfileAdd");
            Player.Start();
            Run("wait 5");
            ProfilesController.Instance.DeleteProfile("Cy");
            Assert.Equal("Ann", Current.ProfileData.Name);
            Run("click Profiles", "click DeleteProfile", "click DeleteProfileYes");
            Assert.Equal(70, Coins);
        }

        [Fact]
        public void ProfilesAreLoadedBackOnTheNextStart()
        {
            StartWithProfile("Bob");
            // Fullscreen is turned on and the cursor toggle off; these, the coins, level 2's
            // single star and the daily bonus time must all survive the restart below.
            Run("click Options", "click FullscreenToggle", "toggle CursorToggle", "click OptionsClose");
            Current.AddCurrency(CurrencyTypes.Coins, 70);
            Current.SetLevelData(2, 1, true, true, false);
            Current.AchieveDailyBonus(1, null);
            // The due time is captured before the restart so the later comparison checks that it
            // was stored rather than computed again.
            System.DateTime due = Current.GetDailyBonusData(2).TimeToAvailability;

            // Starting again without clearing the folder loads what the first session saved, so no
            // create-profile window appears.
            Player.Start();
            Run("wait 5");
            Assert.False(Shown("CreateProfileWindow"));
            Assert.Equal(("Bob", 70, 1), (Current.ProfileData.Name, Coins, Current.GetLevelData(2).StarsCount));
            Assert.Equal(due, Current.GetDailyBonusData(2).TimeToAvailability);
            Assert.True(Screen.fullScreen);
            Assert.Null(Cursor.CurrentTexture);
        }

        [Fact]
        public void OptionsShowAndSaveTheProfileChoices()
        {
            StartWithProfile();
            Run("click Options");
            Assert.True(Shown("Shirt1Border") && Shown("Suit1Border") && Get<Toggle>("CursorToggle").isOn);
            Assert.Equal(0.5f, Get<Slider>("MusicSlider").value);
            // Each choice is saved at once into the profile file, checked below by searching its
            // element text.
            Run("click Suit2", "click Shirt3", "slide MusicSlider 0.2", "slide SoundSlider 0.8", "click FullscreenToggle", "toggle CursorToggle");
            Assert.Equal(new[] { "Suit2Border" }, Children("Suit2"));
            Assert.False(Shown("Suit1Border"));
            // The current track's volume follows the music slider, compared to three decimal
            // places.
            Assert.Equal(0.2f, AudioController.Instance.CurrentTrack.Source.volume, 3);
            Assert.True(Screen.fullScreen && Get<Toggle>("FullscreenToggle").isOn);
            Assert.Null(Cursor.CurrentTexture);
            Assert.True(Get<AudioSource>("Click1").isPlaying);
            string saved = File.ReadAllText(Saved("Bob ProfileData"));
            foreach (string value in new[] { "SelectedShirtIndex>3<", "SelectedSuitIndex>2<", "MusicVolumeValue>0.2<", "SoundVolumeValue>0.8<", "IsFullScreenEnable>true<", "IsCursorEnable>false<" })
                Assert.Contains(value, saved);
        }

        [Fact]
        public void MapShowsTheLevelsAndLoadsOnlyAvailableOnes()
        {
            StartWithProfile();
            // Levels 1 to 40 are made available and open, all with three stars except level 5 with
            // none, and only level 40 left unpassed; after IncreaseLevel the map shows 41 open and
            // 42 closed.
            for (int id = 1; id <= 40; id++) Current.SetLevelData(id, id == 5 ? 0 : 3, true, true, id < 40);
            Current.SetCurrentLevel(40);
            Current.IncreaseLevel();
            Run("click Play");
            Assert.Equal(new[] { "Passed", "Star", "Star", "Star" }, Children("Level1"));
            Assert.Equal(new[] { "Available", "Star", "Star", "Star" }, Children("Level40"));
            Assert.Equal(new[] { "Open" }, Children("Level41"));
            Assert.Equal(new[] { "Closed" }, Children("Level42"));
            Assert.Equal("42", Get<TMP_Text>("Level42").text);
            Assert.Equal(-4000, Get<ScrollRect>("Scroll").content.anchoredPosition.y);
            // A closed level ignores clicks, an open but unavailable level shows the lock window,
            // and an available level loads gameplay for that level.
            Run("click Level42");
            Assert.False(Shown("LockWindow"));
            Run("click Level41");
            Assert.True(Shown("LockWindow"));
            Run("click Level3");
            Assert.Equal((Scenes.Gameplay, 3), (Engine.ActiveScene, Current.GetCurrentLevel()));
            Assert.True(Get<AudioSource>("Click1").isPlaying);
            // Continue goes to level 40 even though level 3 was the last one loaded.
            Run("click BackToMap", "click Continue");
            Assert.Equal((Scenes.Gameplay, 40), (Engine.ActiveScene, Current.GetCurrentLevel()));
        }

        [Fact]
        public void StoryDialogOpensOncePerProfileWhenItsLevelIsAvailable()
        {
            StartWithProfile();
            Run("click Play");
            Assert.True(Shown("Dialog1"));
            // Showing the dialog marks it achieved in the profile, so it does not open on the next
            // map visit.
            Assert.True(Current.GetDialogsShowedStateWithId(1).Achieved);
            Run("click Dialog1Close", "click BackToTitle", "click Play");
            Assert.False(Shown("Dialog1"));
            // Once level 18 is available, the second dialog opens on the next map load.
            Current.SetLevelData(18, 0, true, true, false);
            Run("click BackToTitle", "click Play");
            Assert.True(Shown("Dialog2"));
        }

        [Fact]
        public void MapTutorialGoesStepByStepAndSkipEndsIt()
        {
            StartWithProfile();
            Run("click Play");
            // The map tutorial waits until the story dialog is closed.
            Assert.False(Shown("TutorialPage1"));
            Run("click Dialog1Close");
            Assert.Equal(new[] { "Step1", "TutorialSkip" }, Children("TutorialPage1"));
            bool closed = false;
            // The listener shows that Skip closes the page through its close event.
            TutorialController.Instance.CurrentPage.ClosePageEvent.AddListener(() => closed = true);
            Run("click Step1Next");
            Assert.Equal(new[] { "Step2", "TutorialSkip" }, Children("TutorialPage1"));
            Run("click TutorialSkip");
            Assert.True(closed);
            Assert.False(Shown("TutorialPage1"));
            Run("click BackToTitle", "click Play");
            // Once skipped, the tutorial stays done for this profile and does not come back.
            Assert.False(Shown("TutorialPage1"));
        }

        [Fact]
        public void ItemsAreBoughtOnlyWithEnoughCoins()
        {
            StartWithProfile();
            Run("click Play", "click Items");
            // Item 0 can be bought at level 1; item 1 has no buy button and says it opens in level
            // 2.
            Assert.True(Shown("Item0Buy"));
            Assert.False(Shown("Item1Buy"));
            Assert.Equal("Opens in level 2", ItemsController.Instance.Items[1].OpenInLevelText.text);
            Run("click Item0Buy");
            Assert.True(Shown("NoCurrencyWindow"));
            Assert.False(Current.GetItemStateWithId(0).Achieved);
            Run("click NoCurrencyWindowClose", "click CheatCoins", "click Items", "click Item0Buy");
            // The coin cheat gives 5000 and item 0 costs 100, leaving 4900 both in the profile and
            // on screen.
            Assert.Equal(4900, Coins);
            Assert.Equal("4900", Get<TMP_Text>("Coins").text);
            Assert.True(Current.GetItemStateWithId(0).Achieved);
            Assert.Equal(new[] { "Image", "Name", "Purchased", "Price" }, Children("Item0"));
            // With level 2 available and skill 1 emerged, reopening the window shows item 1's buy
            // button.
            Current.SetLevelData(2, 0, true, true, false);
            Current.SetSkillEmergedStateWitId(1, true);
            Run("click ItemsWindowClose", "click Items");
            Assert.True(Shown("Item1Buy"));
        }

        [Fact]
        public void CheatsAddCoinsAndPassTheLastLevelIntoTheNextWorld()
        {
            StartWithProfile();
            // CheatPass passes the current level, so level 2 becomes available.
            Run("click Play", "click CheatCoins", "click CheatPass");
            Assert.Equal(5000, Coins);
            Assert.Equal(new[] { "Available" }, Children("Level2"));
            // With levels 2 to 39 passed and 40 not, passing again makes 41 the highest available
            // level.
            for (int id = 2; id < 40; id++) Current.SetLevelData(id, 1, true, true, true);
            Current.SetLevelData(40, 0, true, true, false);
            Run("click CheatPass");
            Assert.Equal(new[] { "Available" }, Children("Level41"));
            Assert.Equal(41, Current.GetMaximumAvailableLevel());
        }

        [Fact]
        public void SkillEmergesIsUsedCoolsDownAndRecovers()
        {
            StartWithProfile();
            // Level 2 is available after the pass cheat, and entering it makes skill 1 emerge
            // while skill 2 stays hidden.
            Run("click Play", "click CheatPass", "click Level2");
            Animator animator = Get<Animator>("Skill1");
            Assert.Equal("Emerging", animator.CurrentState);
            Assert.True(Get<AudioSource>("SkillReset").isPlaying);
            Assert.False(Shown("Skill2"));
            // The description needs a hover of about one second: hidden after 0.5 seconds, shown
            // after 1.
            Run("hover Skill1", "wait 0.5");
            Assert.False(Shown("Skill1Description"));
            Run("wait 0.5");
            Assert.True(Shown("Skill1Description"));
            // send fires a named message on the object; after use the skill has no charges left
            // and shows a cooldown of 2.
            Run("leave Skill1", "click Skill1", "send Skill1 Using", "send Skill1 DecreaseCooldownTime");
            Assert.Equal(("Using", 0, 2), (animator.CurrentState, Current.GetCurrentSkillCountWithId(1), Current.GetCurrentSkillCooldonwTimeWithId(1)));
            Assert.Equal(new[] { "Skill1Cooldown" }, Children("Skill1"));
            Assert.Equal("2", Get<TMP_Text>("Skill1Cooldown").text);
            // Keypad9 clears the cooldown, so the next decrease moves the skill into Recovery with
            // one charge back.
            Run("key Keypad9", "send Skill1 DecreaseCooldownTime");
            Assert.Equal(("Recovery", 1, 0), (animator.CurrentState, Current.GetCurrentSkillCountWithId(1), Current.GetCurrentSkillCooldonwTimeWithId(1)));
            // Owning item 1 lets the skill come back from recovery with two charges.
            Current.SetItemStateWithId(1, true);
            Run("click Skill1", "send Skill1 Using", "key Keypad9", "send Skill1 DecreaseCooldownTime");
            Assert.Equal(2, Current.GetCurrentSkillCountWithId(1));
            // Entering level 2 again triggers the first gameplay event, after which the skill
            // plays its extra animation.
            Run("click BackToMap", "click Level2");
            Assert.True(GameplayController.Instance.GameplayEvents[0].IsTriggered);
            Run("click Skill1");
            Assert.Equal("Using With Extra", Get<Animator>("Skill1").CurrentState);
        }

        [Fact]
        public void MusicAndSoundsPlayAtTheProfileVolumes()
        {
            StartWithProfile();
            // Sound volume is set straight on the profile data; the looped sound takes it, while
            // the track keeps the 0.5 music volume.
            Current.ProfileData.SoundVolumeValue = 0.8f;
            Run("send AudioController PlayTrack GameplayTrack2", "send AudioController PlayLoopSound SkillReset");
            AudioSource track = Get<AudioSource>("GameplayTrack2");
            Assert.Equal((true, false), (track.isPlaying, Get<AudioSource>("GameplayTrack1").isPlaying));
            Assert.Equal(0.8f, Get<AudioSource>("SkillReset").volume);
            // A one-shot sound lowers the track to 0.15, and it is back at 0.5 after 2.5 seconds.
            Run("send AudioController PlaySound LevelWon");
            Assert.Equal(0.15f, track.volume, 3);
            Run("wait 2.5");
            Assert.Equal(0.5f, track.volume, 3);
            Run("send AudioController PauseTrack");
            Assert.False(track.isPlaying);
            Run("send AudioController ResumeTrack");
            Assert.True(track.isPlaying);
            Run("send AudioController StopTrack GameplayTrack2", "send AudioController StopSound SkillReset");
            Assert.False(track.isPlaying || Get<AudioSource>("SkillReset").isPlaying);
        }
    }
}
