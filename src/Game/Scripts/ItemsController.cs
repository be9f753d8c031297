/*
 * Runs the items shop window. A static Instance, set in Awake, gives other code access. Opening
 * the window refreshes every item and the coin count from the current profile, and receiving an
 * item charges its price and marks it owned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    public class ItemsController : MonoBehaviour
    {
        [Space]
        [SerializeField] Window itemsWindow;
        [Space]
        [SerializeField] Window noCurrencyWindow;
        [Space]
        [SerializeField] CurrencyPanel coinsCurrencyPanel;
        [Space]
        [SerializeField] List<Item> items;

        /// <summary>
        /// Set by each Awake, so the most recently awakened controller is the one held here.
        /// </summary>
        private static ItemsController instance;

        public static ItemsController Instance { get => instance; set => instance = value; }
        public Window ItemsWindow { get => itemsWindow; set => itemsWindow = value; }
        public Window NoCurrencyWindow { get => noCurrencyWindow; set => noCurrencyWindow = value; }
        public CurrencyPanel CoinsCurrencyPanel { get => coinsCurrencyPanel; set => coinsCurrencyPanel = value; }
        public List<Item> Items { get => items; set => items = value; }

        private void Awake()
        {
            Instance = this;
        }

        public void EnableItemsWindow(bool value)
        {
            ItemsWindow.SetActive(value);

            if (value)
            {
                // Items are refreshed only when the window opens; closing it just hides the
                // window.
                for (int i = 0; i < Items.Count; i++)
                {
                    Items[i].Initialize();
                }

                CoinsCurrencyPanel.SetQuantityText(ProfilesController.Instance.CurrentProfile.GetCurrency(CurrencyTypes.Coins).Quantity.ToString(), true);
            }
        }

        public void RequstReceiveItem(Item item)
        {
            // Charges unconditionally, so the caller must already have checked the balance. The
            // profile is updated before both refreshes so they see the new state.
            ProfilesController.Instance.CurrentProfile.RemoveCurrency(item.Price);
            ProfilesController.Instance.CurrentProfile.SetItemStateWithId(item.Id, true);

            item.Initialize();
            CoinsCurrencyPanel.SetQuantityText(ProfilesController.Instance.CurrentProfile.GetCurrency(CurrencyTypes.Coins).Quantity.ToString(), true);
        }

        public void EnableNoCurrencyWindow(bool value)
        {
            NoCurrencyWindow.SetActive(value);
        }
    }
}
