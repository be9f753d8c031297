/*
 * Drives one shop slot: Initialize shows either the revealed item with its price and buy button or
 * a locked silhouette with the level that reveals it, based on the current profile, and Receive
 * checks the player's balance before handing the purchase to ItemsController. Both read
 * ProfilesController.Instance.CurrentProfile, so a profile must be loaded first.
 */
using UnityEngine;
using TMPro;

namespace MelsaVo
{
    public class Item : MonoBehaviour
    {
        [Space]
        [SerializeField] int id;
        [Space]
        [SerializeField] int levelForEmerged;
        [Space]
        [SerializeField] Currency price;
        [Space]
        [SerializeField] GameObject itemImageObject;
        [Space]
        [SerializeField] GameObject itemSilhouetteObject;
        [Space]
        [SerializeField] GameObject questionMarkObject;
        [Space]
        [SerializeField] GameObject itemTextObject;
        [Space]
        [SerializeField] GameObject purchasedTextObject;
        [Space]
        [SerializeField] GameObject openInLevelTextObject;
        [Space]
        [SerializeField] GameObject buyButtonObject;
        [Space]
        [SerializeField] TMP_Text openInLevelText;
        [Space]
        [SerializeField] CurrencyPanel priceCurrencyPanel;

        public int Id { get => id; set => id = value; }
        public int LevelForEmerged { get => levelForEmerged; set => levelForEmerged = value; }
        public Currency Price { get => price; set => price = value; }
        public GameObject ItemImageObject { get => itemImageObject; set => itemImageObject = value; }
        public GameObject ItemSilhouetteObject { get => itemSilhouetteObject; set => itemSilhouetteObject = value; }
        public GameObject QuestionMarkObject { get => questionMarkObject; set => questionMarkObject = value; }
        public GameObject ItemTextObject { get => itemTextObject; set => itemTextObject = value; }
        public GameObject PurchasedTextObject { get => purchasedTextObject; set => purchasedTextObject = value; }
        public GameObject OpenInLevelTextObject { get => openInLevelTextObject; set => openInLevelTextObject = value; }
        public GameObject BuyButtonObject { get => buyButtonObject; set => buyButtonObject = value; }
        public TMP_Text OpenInLevelText { get => openInLevelText; set => openInLevelText = value; }
        public CurrencyPanel PriceCurrencyPanel { get => priceCurrencyPanel; set => priceCurrencyPanel = value; }

        public void Initialize()
        {
            // The localized text gets "%s" and the level number, so the placeholder shows
            // LevelForEmerged.
            OpenInLevelText.text = Localizator.GetRegexText("open_in_level_txt", "%s", LevelForEmerged.ToString());


            // Id 0 skips the level and state checks and is always shown revealed.
            if (Id != 0)
            {
                // Both must hold: the highest available level reaches LevelForEmerged and the
                // skill-emerged state with this same id is achieved. Example: LevelForEmerged 10
                // with level 12 reached but the state not achieved falls to the locked branch.
                if (ProfilesController.Instance.CurrentProfile.GetMaximumAvailableLevel() >= LevelForEmerged && ProfilesController.Instance.CurrentProfile.GetSkillEmergedStateWithId(id).Achieved)
                {
                    AchievedObject itemState = ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id);
                    priceCurrencyPanel.SetQuantityText(Price.Quantity.ToString(), true);
                    ItemImageObject.SetActive(true);
                    ItemSilhouetteObject.SetActive(false);
                    QuestionMarkObject.SetActive(false);
                    ItemTextObject.SetActive(true);
                    // The purchased label and the buy button are opposites: once the item state is
                    // achieved the label shows and the button hides.
                    PurchasedTextObject.SetActive(itemState.Achieved);
                    OpenInLevelTextObject.SetActive(false);
                    // The button's enabled look is reset before it may be shown.
                    BuyButtonObject.GetComponent<MultipleButtonState>().Enabled();
                    BuyButtonObject.SetActive(!itemState.Achieved);
                }
                else
                {
                    AchievedObject itemState = ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id);
                    // The price text is filled even while locked, so it is ready when the item is
                    // revealed.
                    priceCurrencyPanel.SetQuantityText(Price.Quantity.ToString(), true);
                    ItemImageObject.SetActive(false);
                    ItemSilhouetteObject.SetActive(true);
                    QuestionMarkObject.SetActive(true);
                    ItemTextObject.SetActive(false);
                    PurchasedTextObject.SetActive(false);
                    OpenInLevelTextObject.SetActive(true);
                    BuyButtonObject.SetActive(false);
                }
            }
            else
            {
                AchievedObject itemState = ProfilesController.Instance.CurrentProfile.GetItemStateWithId(Id);
                priceCurrencyPanel.SetQuantityText(Price.Quantity.ToString(), true);
                ItemImageObject.SetActive(true);
                ItemSilhouetteObject.SetActive(false);
                QuestionMarkObject.SetActive(false);
                ItemTextObject.SetActive(true);
                PurchasedTextObject.SetActive(itemState.Achieved);
                OpenInLevelTextObject.SetActive(false);
                BuyButtonObject.GetComponent<MultipleButtonState>().Enabled();
                BuyButtonObject.SetActive(!itemState.Achieved);
            }
        }

        public void Receive()
        {
            // Uses >=, so an exact balance is enough: price 100 coins with 100 held sends the
            // request, with 99 it opens the no-currency window.
            if (ProfilesController.Instance.CurrentProfile.GetCurrency(Price.Type).Quantity >= Price.Quantity)
            {
                ItemsController.Instance.RequstReceiveItem(this);
            }
            else
            {
                ItemsController.Instance.EnableNoCurrencyWindow(true);
            }
        }
    }
}
