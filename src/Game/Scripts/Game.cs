/*
 * Holds game-wide settings set in the inspector and starts the game on Start: it reads the
 * language from Game.xml, then initializes localization, audio and splash screens in that order.
 * It also looks up currency data by type from its list. Instance is set in Awake and the object
 * persists across scene loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    public class Game : MonoBehaviour
    {
        [Space]
        [SerializeField] int levelInWorldCount = 40;
        [Space]
        [SerializeField] int maxProfileCount = 4;
        [Space]
        [SerializeField] int minimalLevel = 1;
        [SerializeField] int maximumLevel = 200;
        [Space]
        [SerializeField] int skillsCount = 4;
        [Space]
        [SerializeField] int itemsCount = 5;
        [Space]
        [SerializeField] int dialogsCount = 12;
        [Space]
        [SerializeField] int tutorialPagesOnMapCount = 1;
        [Space]
        [SerializeField] private List<CurrencyData> currencyDatas;
        [Space]
        [SerializeField] int maximumLifesCount;
        [Space]
        [SerializeField] TimeSpan recoveryLifeTime;
        [Space]
        [SerializeField] string language;
        [HideInInspector] private bool anyWindowActive;
        private static Game instance;

        public static Game Instance { get => instance; set => instance = value; }
        public bool AnyWindowActive { get => anyWindowActive; set => anyWindowActive = value; }
        public string Language { get => language; set => language = value; }
        public int LevelInWorldCount { get => levelInWorldCount; set => levelInWorldCount = value; }
        public int MaxProfileCount { get => maxProfileCount; set => maxProfileCount = value; }
        public int MinimalLevel { get => minimalLevel; private set => minimalLevel = value; }
        public int MaximumLevel { get => maximumLevel; private set => maximumLevel = value; }
        public int SkillsCount { get => skillsCount; set => skillsCount = value; }
        public int ItemsCount { get => itemsCount; set => itemsCount = value; }
        public int DialogsCount { get => dialogsCount; set => dialogsCount = value; }
        public int TutorialPagesOnMapCount { get => tutorialPagesOnMapCount; set => tutorialPagesOnMapCount = value; }
        public List<CurrencyData> CurrencyDatas { get => currencyDatas; set => currencyDatas = value; }
        public int MaximumLifesCount { get => maximumLifesCount; set => maximumLifesCount = value; }
        public TimeSpan RecoveryLifeTime { get => recoveryLifeTime; set => recoveryLifeTime = value; }

        private void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        private void Start()
        {
            Initialize();
        }
        /// <summary>
        /// The editor path is the default; the built path is used only when the first file is
        /// missing. If neither exists, Load throws on the default path and the catch falls back to
        /// the Game text asset under Resources, as it does for any other load error.
        /// </summary>
        public void Initialize()
        {
            XmlDocument doc = new XmlDocument();

            string path = Application.dataPath + "/Resources/Game.xml";
            if (File.Exists(Application.dataPath + "/Resources/Game.xml"))
            {
                path = Application.dataPath + "/Resources/Game.xml";
            }
            else if (File.Exists(Application.dataPath + "/../Data/Resources/Game.xml")) // if built
            {
                path = Application.dataPath + "/../Data/Resources/Game.xml";
            }


            try
            {
                doc.Load(path);
            }
            catch
            {
                TextAsset txtAsset = (TextAsset)Resources.Load("Game");
                doc.LoadXml(txtAsset.text);
            }
            // GetAttribute returns an empty string when the root has no language attribute.
            XmlElement root = (XmlElement)doc.FirstChild;
            Language = root.GetAttribute("language");

            // Language is already set when these run; AudioController.Instance must be assigned by
            // its Awake, which Unity runs before this Start for objects loaded in the same scene.
            Localizator.Initialize();
            AudioController.Instance.Initialize();
            SplashScreensController.Instance.Initialize();
        }

        /// <summary>
        /// Returns the first entry of the type, so duplicates after it are never reached; callers
        /// get null when the type is absent.
        /// </summary>
        public CurrencyData GetCurrencyData(CurrencyTypes type)
        {
            for (int i = 0; i < CurrencyDatas.Count; i++)
            {
                if (CurrencyDatas[i].Type == type)
                {
                    return CurrencyDatas[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Same lookup as GetCurrencyData, returning only the sprite, or null when no entry has the
        /// type.
        /// </summary>
        public Sprite GetCurrencySprite(CurrencyTypes type)
        {
            for (int i = 0; i < CurrencyDatas.Count; i++)
            {
                if (CurrencyDatas[i].Type == type)
                {
                    return CurrencyDatas[i].Sprite;
                }
            }

            return null;
        }
    }
}
