/*
 * Builds every scene of the game in code. Register hands four builder methods to Engine under
 * scene names, and each builder creates the GameObjects, attaches the game's controller
 * components, fills their fields and wires button, slider and toggle callbacks to controller
 * methods. The Loader scene sets up the shared controllers: loading screen, audio, options,
 * profiles, game data and splash screens. It ends by chaining the splash sequence into loading
 * Title. The helpers at the bottom (Make, Button, Text, Window, Panel, State, Audio) carry the
 * common construction steps, so each object is named, parented and given its starting active state
 * in one call.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MelsaVo
{
    public static class GameScenes
    {
        /// <summary>
        /// This must run before any LoadScene call. Only the loader is registered under a literal
        /// name; Player.Start loads "Loader" by that same literal, so the two strings must match,
        /// while the other three use the Scenes constants.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("Loader", Loader);
            Engine.RegisterScene(Scenes.Title, Title);
            Engine.RegisterScene(Scenes.Map, Map);
            Engine.RegisterScene(Scenes.Gameplay, Gameplay);
        }

        static void Loader()
        {
            // The visible part of the loading screen is an inactive child text, so nothing shows
            // until that object is switched on.
            LoadingScreen loading = Make<LoadingScreen>("LoadingScreen");
            loading.ScreenObject = Text("Loading", loading.transform, "Loading...", false).gameObject;

            AudioController audio = Make<AudioController>("AudioController");
            // Each track and sound is a silent generated clip whose length in seconds is given
            // here. The ForestSounds track is named "ForestAmbience", while the sound with the
            // same key takes the key's name, so the player's show output can tell the two clips
            // apart.
            audio.Tracks.Add(Audio(AudioKey.ForestSounds, 60, "ForestAmbience"));
            audio.Tracks.Add(Audio(AudioKey.GameplayTrack1, 95));
            audio.Tracks.Add(Audio(AudioKey.GameplayTrack2, 120));
            audio.Tracks.Add(Audio(AudioKey.GameplayTrack3, 150));
            audio.Sounds.Add(Audio(AudioKey.ForestSounds, 60));
            audio.Sounds.Add(Audio(AudioKey.Click1, 0.3f));
            audio.Sounds.Add(Audio(AudioKey.Click2, 0.3f));
            audio.Sounds.Add(Audio(AudioKey.LevelWon, 3));
            audio.Sounds.Add(Audio(AudioKey.LevelLost, 3));
            audio.Sounds.Add(Audio(AudioKey.SkillReset, 1));

            OptionsController options = Make<OptionsController>("OptionsController");
            // A blank 32×32 texture named "DefaultCursor". The player's show header prints the
            // current cursor texture's name, so this name identifies it there if it becomes the
            // current cursor.
            options.DefaultCursor = new Texture2D(32, 32) { name = "DefaultCursor" };
            // The window starts inactive, and every control below is its child, so none of them
            // can be reached until the window is shown.
            Transform window = Make<Window>("OptionsWindow", options.transform, false).transform;
            options.OptionsWindowObject = window.gameObject;
            for (int i = 1; i <= 4; i++)
            {
                // Copy of the loop counter for the lambdas. C# shares one variable across all
                // iterations of a for loop, so capturing i directly would make every button call
                // SelectShirt(5) and SelectSuit(5) once the loop has ended.
                int index = i;
                // Each border is an inactive child of its shirt or suit button. The options
                // controller receives the borders, not the buttons, and list index 0 matches
                // Shirt1.
                options.ShirtsBorderObjects.Add(Make("Shirt" + i + "Border", Button("Shirt" + i, window, () => options.SelectShirt(index)).transform, false));
                options.SuitsBorderObjects.Add(Make("Suit" + i + "Border", Button("Suit" + i, window, () => options.SelectSuit(index)).transform, false));
            }
            options.MusicSlider = Make<Slider>("MusicSlider", window);
            // UnityEvent runs listeners in the order they were added, so the options handler takes
            // the new value before audio.Refresh runs.
            options.MusicSlider.onValueChanged.AddListener(options.MusicSliderValueChanged);
            options.MusicSlider.onValueChanged.AddListener(value => audio.Refresh());
            options.SoundSlider = Make<Slider>("SoundSlider", window);
            options.SoundSlider.onValueChanged.AddListener(options.SoundSliderValueChanged);
            options.SoundSlider.onValueChanged.AddListener(value => audio.Refresh());
            options.FullscreenToggle = Make<Toggle>("FullscreenToggle", window);
            // The fullscreen toggle also carries a Button, and it is the click, not the toggle's
            // value change, that calls FullscreenValueChange. Player.Act tries a Button before a
            // Toggle, so "click FullscreenToggle" goes through this listener and leaves isOn
            // untouched.
            options.FullscreenToggle.gameObject.AddComponent<Button>().onClick.AddListener(options.FullscreenValueChange);
            options.CursorToggle = Make<Toggle>("CursorToggle", window);
            // The cursor toggle has no Button, so a player click flips isOn directly, and the
            // change reaches CursorToggleValueChange through onValueChanged.
            options.CursorToggle.onValueChanged.AddListener(options.CursorToggleValueChange);
            Button("OptionsClose", window, () => options.EnableOptionsWindows(false));

            ProfilesController profiles = Make<ProfilesController>("ProfilesController");
            // The assignment expression both stores the window on the controller and yields it, so
            // its transform can parent the list below.
            Transform list = (profiles.ProfilesWindow = Make<Window>("ProfilesWindow", profiles.transform, false)).transform;
            for (int i = 1; i <= 4; i++)
            {
                // Four profile slots are created inactive; ProfileButton.Initialize shows a slot
                // and Deinitialize hides it again.
                ProfileButton button = Make<ProfileButton>("Profile" + i, list, false);
                // The name label sits on the slot object itself. The "current" marker is a
                // separate inactive child, which Initialize switches on only for the current
                // profile.
                button.NameText = button.gameObject.AddComponent<TMP_Text>();
                button.CurrentProfileObject = Text("Profile" + i + "Current", button.transform, "current", false).gameObject;
                button.gameObject.AddComponent<Button>().onClick.AddListener(button.RequestSelectProfile);
                profiles.ProfilesButtons.Add(button);
            }
            // MultipleButtonState lets the controller switch these buttons' interactable flag. A
            // disabled button makes the player print "is disabled" instead of clicking it.
            profiles.AddProfileButtonState = State(Button("AddProfile", list, () => profiles.EnableCreateProfileWindow(true)));
            profiles.DeleteProfileButtonState = State(Button("DeleteProfile", list, () => profiles.EnableDeleteProfileWindow(true)));
            Button("ProfilesClose", list, () => profiles.EnableProfileWindow(false));

            Transform create = (profiles.CreateProfileWindow = Make<Window>("CreateProfileWindow", profiles.transform, false)).transform;
            profiles.ProfileNameInputField = Make<TMP_InputField>("ProfileNameInput", create);
            profiles.ProfileNameInputField.onValueChanged.AddListener(profiles.ProfileNameInputFieldValueChanged);
            // Listeners run in the order given: CreateProfile runs first, then the create window
            // is closed.
            profiles.AddProfileButtonCreateProfileWindow = State(Button("CreateProfileAdd", create, profiles.CreateProfile, () => profiles.EnableCreateProfileWindow(false)));
            profiles.CloseProfileButtonCreateProfileWindow = State(Button("CreateProfileClose", create, () => profiles.EnableCreateProfileWindow(false)));
            profiles.ExtraCreateProfileWindowTextObject = Text("NameTakenText", create, "This name is taken", false).gameObject;

            Transform delete = (profiles.DeleteProfileWindow = Make<Window>("DeleteProfileWindow", profiles.transform, false)).transform;
            profiles.DeleteProfileWindowText = Text("DeleteProfileText", delete, "");
            // Deleting and closing are two listeners on one button, so the delete happens before
            // the confirmation window hides.
            Button("DeleteProfileYes", delete, profiles.DeleteProfile, () => profiles.EnableDeleteProfileWindow(false));
            Button("DeleteProfileNo", delete, () => profiles.EnableDeleteProfileWindow(false));

            Game game = Make<Game>("Game");
            // This is the only currency entry; its sprite is an empty Sprite named "Coins".
            game.CurrencyDatas.Add(new CurrencyData { Type = CurrencyTypes.Coins, Sprite = new Sprite { name = "Coins" } });

            SplashScreensController splash = Make<SplashScreensController>("SplashScreens");
            // Both splash screens start as inactive children of the splash controller and are
            // listed in the order Splash1, then Splash2.
            splash.SplashScreens.Add(Text("Splash1", splash.transform, "MelsaVo", false).gameObject);
            splash.SplashScreens.Add(Text("Splash2", splash.transform, "Made with Unity", false).gameObject);
            LoaderController loader = Make<LoaderController>("LoaderController");
            // When the splash controller raises FinishedEvent, the loader moves on to Title. This
            // is the only link out of the Loader scene.
            splash.FinishedEvent.AddListener(() => loader.LoadScene(Scenes.Title));
        }

        static void Title()
        {
            TitleController title = Make<TitleController>("TitleController");
            // Each Window call returns an inactive window with its own close button named after
            // it. For example, "ExtrasWindow" gets "ExtrasWindowClose", wired to
            // EnableExtrasWindow(false).
            title.ExtraWindow = Window("ExtrasWindow", title.transform, () => title.EnableExtrasWindow(false));
            title.StorysWindow = Window("StoriesWindow", title.transform, () => title.EnableStorysWindow(false));
            title.WallpaperWindow = Window("WallpaperWindow", title.transform, () => title.EnableWallpaperWindow(false));
            Button("Extras", title.transform, () => title.EnableExtrasWindow(true));
            Button("Stories", title.transform, () => title.EnableStorysWindow(true));
            Button("Wallpaper", title.transform, () => title.EnableWallpaperWindow(true));
            // The options and profiles windows are built in the Loader scene, not here; these
            // buttons only call TitleController.
            Button("Options", title.transform, () => title.EnableOptionsWindow(true));
            Button("Profiles", title.transform, () => title.EnableProfilesWindow(true));
            Button("Play", title.transform, title.RequestPlay);
            Button("Exit", title.transform, title.RequestExit);
        }

        static void Map()
        {
            MapController map = Make<MapController>("MapController");
            ScrollRect scroll = Make<ScrollRect>("Scroll", map.transform);
            scroll.content = (RectTransform)Make("Levels", scroll.transform).transform;
            // ScrollRectMover is added to the scroll object and handed to the map controller; all
            // level objects below hang under the "Levels" content.
            map.ScrollRectMover = scroll.gameObject.AddComponent<ScrollRectMover>();
            // The map has 200 levels with Id 1 to 200, stacked 100 units apart on y: Level1 sits
            // at 100 and Level200 at 20000.
            for (int i = 1; i <= 200; i++)
            {
                MapLevel level = Make<MapLevel>("Level" + i, scroll.content);
                level.Id = i;
                ((RectTransform)level.transform).anchoredPosition = new Vector2(0, 100 * i);
                // Each level gets four state children, all active at creation. The three stars
                // share the name "Star", so the player's name lookup returns whichever active Star
                // it meets first.
                level.ClosedStateObject = Make("Closed", level.transform);
                level.OpenStateObject = Make("Open", level.transform);
                level.AvailableStateObject = Make("Available", level.transform);
                level.PassedStateObject = Make("Passed", level.transform);
                for (int star = 1; star <= 3; star++) level.StarsObjects.Add(Make("Star", level.transform));
                // The level number label is on the level object itself, and clicking the level
                // calls RequestLoadLevel.
                level.LevelNumberTexts.Add(level.gameObject.AddComponent<TMP_Text>());
                level.gameObject.AddComponent<Button>().onClick.AddListener(level.RequestLoadLevel);
                map.Levels.Add(level);
            }
            // The close lambda reads map.LockLevelWindow only when clicked, by which time this
            // assignment has stored it.
            map.LockLevelWindow = Window("LockWindow", map.transform, () => map.LockLevelWindow.SetActive(false));
            Button("Continue", map.transform, map.RequestLoadLastLevel);
            Button("Items", map.transform, () => map.EnableItems(true));
            Button("BackToTitle", map.transform, () => map.LoadScene(Scenes.Title));
            Button("CheatCoins", map.transform, map.AddCurrencyCheats);
            Button("CheatPass", map.transform, map.PassLastLevelCheats);

            ItemsController items = Make<ItemsController>("ItemsController");
            items.ItemsWindow = Window("ItemsWindow", items.transform, () => map.EnableItems(false));
            items.NoCurrencyWindow = Window("NoCurrencyWindow", items.transform, () => items.EnableNoCurrencyWindow(false));
            items.CoinsCurrencyPanel = Panel("Coins", items.ItemsWindow.transform);
            // The level at which each item appears, indexed by item Id 0 to 4.
            int[] itemsLevels = { 1, 2, 5, 10, 20 };
            for (int i = 0; i < 5; i++)
            {
                Item item = Make<Item>("Item" + i, items.ItemsWindow.transform);
                item.Id = i;
                item.LevelForEmerged = itemsLevels[i];
                // The price grows by 500 coins per item: Item0 costs 100, Item2 costs 1100 and
                // Item4 costs 2100.
                item.Price = new Currency(CurrencyTypes.Coins, 100 + 500 * i);
                item.ItemImageObject = Make("Image", item.transform);
                item.ItemSilhouetteObject = Make("Silhouette", item.transform);
                item.QuestionMarkObject = Make("QuestionMark", item.transform);
                item.ItemTextObject = Text("Name", item.transform, "Item " + i).gameObject;
                item.PurchasedTextObject = Text("Purchased", item.transform, "Purchased").gameObject;
                item.OpenInLevelText = Text("OpenInLevel", item.transform, "");
                item.OpenInLevelTextObject = item.OpenInLevelText.gameObject;
                // The buy button gets MultipleButtonState and calls item.Receive. The item keeps
                // the button's GameObject, not the Button itself.
                item.BuyButtonObject = State(Button("Item" + i + "Buy", item.transform, item.Receive)).gameObject;
                item.PriceCurrencyPanel = Panel("Price", item.transform);
                items.Items.Add(item);
            }

            DialogsController dialogs = Make<DialogsController>("DialogsController");
            for (int i = 1; i <= 12; i++)
            {
                // Declared before the Window call so the close lambda can capture it; the lambda
                // reads dialog only when clicked, by which time it holds the created window.
                Window dialog = null;
                dialog = Window("Dialog" + i, dialogs.transform, () => dialogs.CloseDialog(dialog));
                dialog.gameObject.AddComponent<TMP_Text>().text = "Story " + i;
                dialogs.Dialogs.Add(dialog);
                // Dialog i belongs to level 1 + 17·(i−1), giving 1, 18, 35 and so on up to 188 for
                // the twelfth. These are stored in the same order as Dialogs.
                dialogs.DialogsLevels.Add(1 + 17 * (i - 1));
            }

            TutorialController tutorial = Make<TutorialController>("TutorialController");
            TutorialPage page = Make<TutorialPage>("TutorialPage1", tutorial.transform, false);
            page.Id = 1;
            // levelIdToAvailable is private, so it is set through reflection. If that field is
            // renamed, GetField returns null and SetValue throws a NullReferenceException when
            // this scene is built.
            typeof(TutorialPage).GetField("levelIdToAvailable", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, 1);
            for (int i = 1; i <= 3; i++)
            {
                TutorialStep step = Make<TutorialStep>("Step" + i, page.transform);
                step.gameObject.AddComponent<TMP_Text>().text = "Tutorial step " + i;
                // Every step's Next button calls the same page.NextStep; the steps are added to
                // PageSteps in order 1 to 3.
                Button("Step" + i + "Next", step.transform, page.NextStep);
                page.PageSteps.Add(step);
            }
            Button("TutorialSkip", page.transform, tutorial.Skip);
            // Closing the page makes the map check again for a tutorial to show.
            page.ClosePageEvent.AddListener(map.CheckAvailableTutorial);
            tutorial.Pages.Add(page);
        }

        static void Gameplay()
        {
            GameplayController gameplay = Make<GameplayController>("GameplayController");
            // The level at which skills 1 to 4 appear, read with i − 1 because skills are numbered
            // from 1.
            int[] skillsLevels = { 2, 5, 10, 20 };
            for (int i = 1; i <= 4; i++)
            {
                // One gameplay event per skill, named for example "Skill 2 Achieved", added in
                // skill order.
                gameplay.GameplayEvents.Add(new GameplayEvent { Name = "Skill " + i + " Achieved" });
                GameplaySkill skill = Make<GameplaySkill>("Skill" + i, gameplay.transform);
                skill.Id = i;
                skill.LevelForEmerged = skillsLevels[i - 1];
                // Every skill gets the same base cooldown of 3.
                skill.BaseCooldownTime = 3;
                skill.Animator = skill.gameObject.AddComponent<Animator>();
                skill.MainSpriteRenderer = Make<SpriteRenderer>("Skill" + i + "Icon", skill.transform);
                // The extra sprite, cooldown text and description start hidden; only the icon
                // renderer is active.
                skill.ExtraSpriteRenderer = Make<SpriteRenderer>("Skill" + i + "Extra", skill.transform, false);
                skill.CooldownTimeText = Text("Skill" + i + "Cooldown", skill.transform, "", false);
                skill.DescriptionWindowObject = Text("Skill" + i + "Description", skill.transform, "Skill " + i, false).gameObject;
                // These two events are not created here, only named, so a new GameplaySkill must
                // already hold them or these lines throw.
                skill.RequestUsingEvent.Name = "Request Using";
                skill.UsingEvent.Name = "Using";
                gameplay.Skills.Add(skill);
            }
            // A LoaderController with its own Button: clicking "BackToMap" loads the map scene.
            LoaderController back = Make<LoaderController>("BackToMap");
            back.gameObject.AddComponent<Button>().onClick.AddListener(() => back.LoadScene(Scenes.Map));
        }

        /// <summary>
        /// A null parent leaves the object at the root, where the player's bare "show" lists it.
        /// Passing active as false hides the object and its whole subtree from the player's name
        /// lookups.
        /// </summary>
        static GameObject Make(string name, Transform parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// Creates the object and adds one component of type T, returning the component rather than
        /// the GameObject.
        /// </summary>
        static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
        {
            return Make(name, parent, active).AddComponent<T>();
        }

        /// <summary>
        /// Creates an active button and adds the clicks in the given order, which is the order in
        /// which they run.
        /// </summary>
        static Button Button(string name, Transform parent, params UnityAction[] clicks)
        {
            Button button = Make<Button>(name, parent);
            foreach (UnityAction click in clicks) button.onClick.AddListener(click);
            return button;
        }

        /// <summary>
        /// Returns the label component, so callers can keep either it or its gameObject.
        /// </summary>
        static TMP_Text Text(string name, Transform parent, string text, bool active = true)
        {
            TMP_Text label = Make<TMP_Text>(name, parent, active);
            label.text = text;
            return label;
        }

        /// <summary>
        /// Windows always start inactive, with one close button as a child named name + "Close".
        /// </summary>
        static Window Window(string name, Transform parent, UnityAction close)
        {
            Window window = Make<Window>(name, parent, false);
            Button(name + "Close", window.transform, close);
            return window;
        }

        /// <summary>
        /// The quantity text lives on the panel's own object, so hiding the panel also hides its
        /// number.
        /// </summary>
        static CurrencyPanel Panel(string name, Transform parent)
        {
            CurrencyPanel panel = Make<CurrencyPanel>(name, parent);
            panel.QuantityText = panel.gameObject.AddComponent<TMP_Text>();
            return panel;
        }

        /// <summary>
        /// Adds MultipleButtonState beside the button; its Enabled and Disabled methods find the
        /// button with GetComponent.
        /// </summary>
        static MultipleButtonState State(Button button)
        {
            return button.gameObject.AddComponent<MultipleButtonState>();
        }

        /// <summary>
        /// Generates a silent stereo clip at 44100 Hz whose sample count is seconds × 44100: 0.3 s
        /// gives 13230 samples and 60 s gives 2646000. The cast drops any fraction. The clip is
        /// named after the key unless a name is given.
        /// </summary>
        static AudioObject Audio(AudioKey key, float seconds, string name = null)
        {
            return new AudioObject { Key = key, Clip = AudioClip.Create(name ?? key.ToString(), (int)(seconds * 44100), 2, 44100, false) };
        }
    }
}
