/*
 * Hub for the gameplay scene's named events and skills. Awake publishes the instance and
 * initializes every event, and Start then initializes every skill, so the events are ready before
 * any skill's Initialize runs. InvokeGameplayEvent runs an event picked by its name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    public class GameplayController : MonoBehaviour
    {
        [SerializeField] private List<GameplayEvent> gameplayEvents;
        [Space, SerializeField] private List<GameplaySkill> skills;

        private static GameplayController instance;

        public static GameplayController Instance
        {
            get
            {
                return instance;
            }

            set
            {
                instance = value;
            }
        }

        public List<GameplayEvent> GameplayEvents
        {
            get
            {
                return gameplayEvents;
            }

            set
            {
                gameplayEvents = value;
            }
        }

        public List<GameplaySkill> Skills
        {
            get
            {
                return skills;
            }

            set
            {
                skills = value;
            }
        }

        private void Awake()
        {
            Instance = this;

            for (int i = 0; i < GameplayEvents.Count; i++)
            {
                GameplayEvents[i].Initialize();
            }
        }

        private void Start()
        {
            for (int i = 0; i < Skills.Count; i++)
            {
                Skills[i].Initialize();
            }
        }

        public void InvokeGameplayEvent(string name)
        {
            for (int i = 0; i < GameplayEvents.Count; i++)
            {
                // Only the first event with a matching name runs; a name that matches no event
                // does nothing.
                if (GameplayEvents[i].Name == name)
                {
                    GameplayEvents[i].Invoke();
                    return;
                }
            }
        }
    }
}
