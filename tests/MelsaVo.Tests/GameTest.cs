/*
 * Base fixture for game tests: each test gets a fresh temporary folder as the engine's persistent
 * data path, the player is started against it, and the folder is deleted on dispose. Helpers drive
 * the game through Player.Execute script lines, find objects by name and read the current profile.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelsaVo.Tests
{
    public abstract class GameTest : IDisposable
    {
        readonly string folder = Directory.CreateTempSubdirectory("melsavo").FullName;

        protected GameTest()
        {
            // The data path is set before Player.Start so everything the game loads and saves
            // stays inside this test's folder.
            Engine.PersistentDataPath = folder;
            Player.Start();
        }

        public void Dispose() => Directory.Delete(folder, true);

        protected static Profile Current => ProfilesController.Instance.CurrentProfile;

        protected static int Coins => Current.GetCurrency(CurrencyTypes.Coins).Quantity;

        protected static void Run(params string[] lines)
        {
            foreach (string line in lines) Player.Execute(line);
        }

        protected static void StartWithProfile(string name = "Bob") => Run("wait 5", "type ProfileNameInput " + name, "click CreateProfileAdd");

        protected static Profile NewProfile()
        {
            ProfilesController.Instance.CreateProfile("Bob");
            return Current;
        }

        protected static bool Shown(string name) => GameObject.Find(name) != null;

        protected static T Get<T>(string name) => Engine.Objects.First(o => o.name == name).GetComponent<T>();

        protected static string[] Children(string name)
        {
            Transform parent = Get<Transform>(name);
            // Only active children are listed, by name, in sibling order.
            return Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(c => c.gameObject.activeSelf).Select(c => c.name).ToArray();
        }

        protected string Saved(string file) => Path.Combine(folder, file);
    }
}
