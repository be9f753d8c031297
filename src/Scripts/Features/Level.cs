/*
 * Serializable snapshot of one level's gameplay state: deck size, a tutorial page, an object id
 * and count, lists of resource ids, resource quantities and temp effect ids, and the card states.
 * The constructors differ in what they copy. Card states are always copied into a new list, while
 * the seven-argument constructor keeps the caller's resource lists by reference. The helper
 * methods at the end only change the card-state list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class GameplayLevel
    {
        [SerializeField] private int cardsInDeckCount;
        [SerializeField] private int tutorialPageInLevel;
        [SerializeField] private int objectIDInLevel;
        [SerializeField] private int objectCountInLevel;
        /// <summary>
        /// Field initializers run before any constructor body, so these lists start non-null unless
        /// a setter or constructor later assigns null.
        /// </summary>
        [SerializeField] private List<int> resourcesIDInLevel = new List<int>();
        [SerializeField] private List<int> resourcesQuantityInLevel = new List<int>();
        [SerializeField] private List<int> tempEffectsIDInLevel = new List<int>();
        /// <summary>
        /// No initializer here; each constructor assigns a fresh list instead.
        /// </summary>
        [SerializeField] private List<GameplayCardState> cardsStates;

        public int CardsInDeckCount
        {
            get
            {
                return cardsInDeckCount;
            }
            set
            {
                cardsInDeckCount = value;
            }
        }
        public int TutorialPageInLevel
        {
            get
            {
                return tutorialPageInLevel;
            }

            set
            {
                tutorialPageInLevel = value;
            }
        }
        public int ObjectIDInLevel
        {
            get
            {
                return objectIDInLevel;
            }

            set
            {
                objectIDInLevel = value;
            }
        }
        public int ObjectCountInLevel
        {
            get
            {
                return objectCountInLevel;
            }

            set
            {
                objectCountInLevel = value;
            }
        }
        public List<int> ResourcesIDInLevel
        {
            get
            {
                return resourcesIDInLevel;
            }

            set
            {
                resourcesIDInLevel = value;
            }
        }
        public List<int> ResourcesQuantityInLevel
        {
            get
            {
                return resourcesQuantityInLevel;
            }

            set
            {
                resourcesQuantityInLevel = value;
            }
        }
        public List<int> TempEffectsIDInLevel
        {
            get
            {
                return tempEffectsIDInLevel;
            }

            set
            {
                tempEffectsIDInLevel = value;
            }
        }
        /// <summary>
        /// The setter stores the given reference as-is, so assigning an outside list shares it with
        /// the caller.
        /// </summary>
        public List<GameplayCardState> CardsStates
        {
            get
            {
                return cardsStates;
            }

            set
            {
                cardsStates = value;
            }
        }

        /// <summary>
        /// Only the card states are set explicitly; the other fields keep their defaults, which are
        /// 0 for the ints and the initializer lists.
        /// </summary>
        public GameplayLevel()
        {
            CardsInDeckCount = 0;
            CardsStates = new List<GameplayCardState>();
        }

        /// <summary>
        /// Copies the caller's card states element by element into a new list, so adding to or
        /// removing from the caller's list later does not change this level. A null cardsStates
        /// throws when Count is read.
        /// </summary>
        public GameplayLevel(int cardsInDeckCount, List<GameplayCardState> cardsStates)
        {
            CardsInDeckCount = cardsInDeckCount;
            ObjectIDInLevel = 0;
            ObjectCountInLevel = 0;
            // These replace the initializer lists with new empty ones; TutorialPageInLevel and
            // TempEffectsIDInLevel are left at their defaults.
            ResourcesIDInLevel = new List<int>();
            ResourcesQuantityInLevel = new List<int>();
            CardsStates = new List<GameplayCardState>();

            for (int i = 0; i < cardsStates.Count; i++)
            {
                CardsStates.Add(cardsStates[i]);
            }
        }

        public GameplayLevel(int cardsInDeckCount, int tutorialPageInLevel, int objectIdInLevel, int objectCountInLevel, List<int> resourcesIDInLevel, List<int> resourcesQuantityInLevel, List<GameplayCardState> cardsStates)
        {
            CardsInDeckCount = cardsInDeckCount;
            TutorialPageInLevel = tutorialPageInLevel;
            ObjectIDInLevel = objectIdInLevel;
            ObjectCountInLevel = objectCountInLevel;
            // Unlike the card states below, these lists are not copied, so later changes to them
            // through the caller show up here.
            ResourcesIDInLevel = resourcesIDInLevel;
            ResourcesQuantityInLevel = resourcesQuantityInLevel;
            CardsStates = new List<GameplayCardState>();

            for (int i = 0; i < cardsStates.Count; i++)
            {
                CardsStates.Add(cardsStates[i]);
            }
        }

        /// <summary>
        /// Same effect as the property setter, with no range check, so negatives are stored
        /// unchanged.
        /// </summary>
        public void SetCardsInDeckCount(int value)
        {
            CardsInDeckCount = value;
        }

        public void AddCardState(GameplayCardState cardState)
        {
            CardsStates.Add(cardState);
        }


        public void RemoveCardState(GameplayCardState cardState)
        {
            // List.Remove drops only the first matching element and does nothing if there is no
            // match.
            CardsStates.Remove(cardState);
        }

        public void RemoveAllCardsStates()
        {
            // Assigns a new list instead of clearing the old one, so a list fetched earlier from
            // CardsStates keeps its elements.
            CardsStates = new List<GameplayCardState>();
        }
    }
}
