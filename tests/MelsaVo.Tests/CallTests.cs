/*
 * Exercises profile, gameplay and window calls directly against the stubbed engine. The calls
 * covered are currency, daily bonuses, saved per-id states, level progression, gameplay event
 * delegates, a level's card states and window events. The last test starts the game with a profile
 * whose saved files were deleted. It then checks, from the console output, the active scene and
 * the current profile, that the problem is reported and that play still reaches the title.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace MelsaVo.Tests
{
    public class CallTests : GameTest
    {
        [Fact]
        public void CurrencyIsAddedRemovedAndNeverBelowZero()
        {
            Profile profile = NewProfile();
            profile.AddCurrency(CurrencyTypes.Coins, 30);
            profile.AddCurrency(new Currency(CurrencyTypes.Coins, 5));
            profile.RemoveCurrency(new Currency(CurrencyTypes.Coins, 10));
            // 30 + 5 - 10 = 25 coins.
            Assert.Equal(25, Coins);
            // Removing 50 from 25 stops at zero instead of reaching -25.
            profile.RemoveCurrency(CurrencyTypes.Coins, 50);
            Assert.Equal(0, Coins);
            // The saved profile file must already show the zero quantity, so the removal is
            // expected to be written out as well.
            Assert.Contains("<Quantity>0<", File.ReadAllText(Saved("Bob ProfileData")));
        }

        [Fact]
        public void DailyBonusIsTakenWhenDueThenRenewedAfterAllFive()
        {
            Profile profile = NewProfile();
            int taken = 0;
            // Bonus 1 gets an availability time in the previous year, so it is due and can be
            // taken now.
            profile.SetDailyBonusData(1, false, new DateTime(DateTime.Now.Year - 1, 12, 31), new DateTime());
            profile.AchieveDailyBonus(1, () => taken++);
            DailyBonusData first = profile.GetDailyBonusData(1);
            Assert.True(first.IsAchieved);
            // Taking bonus 1 is expected to set bonus 3 to become available two days after bonus
            // 1's receipt time.
            Assert.Equal(first.TimeOfReceipt.AddDays(2), profile.GetDailyBonusData(3).TimeToAvailability);
            // Bonus 2 is not due yet, so taking it must leave it unachieved and must not run the
            // callback.
            profile.AchieveDailyBonus(2, () => taken++);
            Assert.False(profile.GetDailyBonusData(2).IsAchieved);
            // Making bonuses 2 to 5 due a minute ago lets each of them be taken, giving 1 + 4 = 5
            // callbacks.
            for (int id = 2; id <= 5; id++)
            {
                profile.SetDailyBonusData(id, false, DateTime.Now.AddMinutes(-1), new DateTime());
                profile.AchieveDailyBonus(id, () => taken++);
            }
            Assert.Equal(5, taken);
            // After the fifth bonus, all five return to unachieved and bonus 1 moves into the
            // future, which starts the cycle again.
            Assert.All(profile.ProfileData.DailyBonusDatas, bonus => Assert.False(bonus.IsAchieved));
            Assert.True(profile.GetDailyBonusData(1).TimeToAvailability > DateTime.Now);
        }

        [Fact]
        public void WildCardsAndPerLevelStatesAreSavedInTheProfile()
        {
            Profile profile = NewProfile();
            GameplayCardState card = new GameplayCardState { Suit = 1, Value = 7 };
            profile.AddWildCardToCollectedWildCards(card);
            profile.AddWildCardToCollectedWildCards(new GameplayCardState { Suit = 2, Value = 3 });
            profile.AddWildCardToCollectedWildCards(new GameplayCardState { Suit = 4, Value = 4 });
            // The second removal uses a fresh object with the same suit and value. Because the
            // single remaining card must be suit 4, removal is expected to match cards by their
            // contents.
            profile.RemoveWildCardFromCollectedWildCards(card);
            profile.RemoveWildCardFromCollectedWildCards(new GameplayCardState { Suit = 2, Value = 3 });
            profile.IncreaseColledctedWildCardsInLevelsCount(3);
            profile.IncreaseColledctedWildCardsInLevelsCount(3);
            profile.SetCurrentSkillCountWithId(2, 2);
            profile.SetCurrentSkillCooldownTimeWithId(2, 4);
            profile.SetSkillEmergedStateWitId(4, true);
            profile.SetItemStateWithId(3, true);
            profile.SetDialogsShowedStateWithId(5, true);
            profile.SetTutorialPagesOnMapStatesWithId(1, true);

            // The asserts run after LoadProfileData, so every value set above has to hold through
            // that call.
            ProfilesController.Instance.LoadProfileData(profile);
            Assert.Equal(4, Assert.Single(profile.ProfileData.CollectedWildCards).Suit);
            // Two increases for level 3 give a count of 2, alongside skill 2's count of 2 and
            // cooldown of 4.
            Assert.Equal((2, 2, 4), (profile.GetCollectedWildCardsInLevelsCount(3), profile.GetCurrentSkillCountWithId(2), profile.GetCurrentSkillCooldonwTimeWithId(2)));
            Assert.True(profile.GetSkillEmergedStateWithId(4).Achieved && profile.GetItemStateWithId(3).Achieved);
            Assert.True(profile.GetDialogsShowedStateWithId(5).Achieved && profile.GetTutorialPagesOnMapStatesWithId(1).Achieved);
        }

        [Fact]
        public void IncreaseLevelOpensTheNextLevelInsideAWorld()
        {
            Profile profile = NewProfile();
            // A new profile starts on level 1; one increase moves it to level 2 and makes level 2
            // available.
            profile.IncreaseLevel();
            Assert.Equal(2, profile.GetCurrentLevel());
            Assert.True(profile.GetLevelData(2).IsAvailable);
        }

        [Fact]
        public void IncreaseLevelAtAWorldsEndOpensTheNextWorldOnlyWhenEveryLevelIsStarred()
        {
            Profile profile = NewProfile();
            // Levels 1 to 40 get 2 as their second argument, except level 5, which gets 0; by the
            // test's name, that 0 is what counts as an unstarred level.
            for (int id = 1; id <= 40; id++) profile.SetLevelData(id, id == 5 ? 0 : 2, true, true, true);
            profile.SetCurrentLevel(40);
            // From level 40, the last level of the world, an increase keeps the current level at
            // 40 and opens level 41, but leaves it unavailable while level 5 still has 0.
            profile.IncreaseLevel();
            Assert.Equal(40, profile.GetCurrentLevel());
            Assert.Equal((true, false), (profile.GetLevelData(41).IsOpen, profile.GetLevelData(41).IsAvailable));

            // Once level 5 gets 1, an increase from level 5 moves the profile to level 6 and also
            // makes level 41 available. The world check therefore runs on any increase, not only
            // on one from the last level.
            profile.SetLevelData(5, 1, true, true, true);
            profile.SetCurrentLevel(5);
            profile.IncreaseLevel();
            Assert.Equal(6, profile.GetCurrentLevel());
            Assert.True(profile.GetLevelData(41).IsAvailable);
        }

        [Fact]
        public void GameplayEventCallsEachDelegateTypeOnceUnlessRepeatable()
        {
            int calls = 0;
            void Count() => calls++;
            GameplayEvent once = new GameplayEvent { Name = "Won" };
            once.Initialize();
            // A non-repeatable event runs its handlers on the first Invoke only, so the two calls
            // count 1.
            once.AddEvent((VoidDelegate)Count);
            once.Invoke();
            once.Invoke();
            Assert.Equal(1, calls);

            GameplayEvent repeated = new GameplayEvent { IsRepeatable = true };
            repeated.Initialize();
            // The parameterless local function Count converts to each of these delegate types, so
            // all seven take no arguments; their order matches the DelegatesTypes values cast from
            // i.
            Delegate[] handlers = { (VoidDelegate)Count, (BoolDelegate)Count, (IntDelegate)Count, (StringDelegate)Count, (FloatDelegate)Count, (DoubleDelegate)Count, (ObjectDelegate)Count };
            for (int i = 0; i < handlers.Length; i++)
            {
                // Each handler is added twice, once through the untyped overload and once under
                // its explicit type. The three invokes then count 2, 1 and 0, which gives 3 per
                // type and 1 + 3 * 7 = 22 in all.
                repeated.AddEvent(handlers[i]);
                repeated.AddEvent((DelegatesTypes)i, handlers[i]);
                repeated.Invoke((DelegatesTypes)i);
                repeated.RemoveEvent(handlers[i]);
                repeated.Invoke((DelegatesTypes)i);
                repeated.RemoveEvent((DelegatesTypes)i, handlers[i]);
                repeated.Invoke((DelegatesTypes)i);
            }
            Assert.Equal(1 + 3 * handlers.Length, calls);
        }

        [Fact]
        public void GameplayLevelKeepsItsOwnCardsAndDeckCount()
        {
            List<GameplayCardState> cards = new List<GameplayCardState> { new GameplayCardState(), new GameplayCardState() };
            GameplayLevel level = new GameplayLevel(30, cards);
            // Clearing the caller's list must not empty the level, so the level is expected to
            // keep its own copy of the card states.
            cards.Clear();
            level.RemoveCardState(level.CardsStates[0]);
            level.SetCardsInDeckCount(29);
            Assert.Equal((1, 29), (level.CardsStates.Count, level.CardsInDeckCount));
            level.RemoveAllCardsStates();
            Assert.Empty(level.CardsStates);
        }

        [Fact]
        public void WindowRunsItsNamedEventsAnimatesAndIsDestroyed()
        {
            GameObject go = new GameObject("Window");
            Window window = go.AddComponent<Window>();
            window.Animator = go.AddComponent<Animator>();
            int opened = 0;
            window.CustomEvents.Add(new CustomEvent { Name = "Open" });
            window.CustomEvents[0].MainEvent.AddListener(() => opened++);
            // InvokeEvent runs Open once, and the first SetCurrentEvent and InvokeCurrentEvent
            // pair runs it a second time. The reset before the last InvokeCurrentEvent stops a
            // third run, so opened ends at 2.
            window.InvokeEvent("Open");
            window.SetCurrentEvent("Open");
            window.InvokeCurrentEvent();
            window.SetCurrentEvent("Open");
            window.ResetCurrentEvent();
            window.InvokeCurrentEvent();
            window.PlayAnimation("Show");
            // AnyWindowActive must be true while the window exists and false after Destroy, which
            // must also remove its GameObject from the engine's objects.
            Assert.Equal((2, "Show", true), (opened, window.Animator.CurrentState, Game.Instance.AnyWindowActive));
            window.Destroy();
            Assert.False(Game.Instance.AnyWindowActive);
            Assert.DoesNotContain(go, Engine.Objects);
        }

        [Fact]
        public void ProfileWithMissingFilesIsReportedAndTheGameGoesOn()
        {
            StartWithProfile("Bob");
            File.Delete(Saved("Bob ProfileData"));
            File.Delete(Saved("Bob LevelsData"));
            // Console output is captured because Debug.LogError in the stub engine writes to the
            // console.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Player.Start();
            Run("wait 5");
            // The console is restored before the asserts, so a failing assert doesn't leave later
            // output captured.
            Console.SetOut(console);
            Assert.Contains("Bob ProfileData", output.ToString());
            // The game must still reach the title scene with Bob as the current profile and empty
            // levels data, and it must not ask for a new profile.
            Assert.Equal((Scenes.Title, "Bob"), (Engine.ActiveScene, Current.ProfileData.Name));
            Assert.Empty(Current.LevelsData);
            Assert.False(Shown("CreateProfileWindow"));
        }
    }
}
