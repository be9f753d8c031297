/*
 * Displays one currency amount. SetQuantityText writes the text, then shows or hides the whole
 * panel.
 */
using TMPro;
using UnityEngine;

namespace MelsaVo
{
    public class CurrencyPanel : MonoBehaviour
    {
        [SerializeField] TMP_Text quantityText;

        public TMP_Text QuantityText { get => quantityText; set => quantityText = value; }

        public void SetQuantityText(string value, bool isVisible)
        {
            QuantityText.text = value;
            gameObject.SetActive(isVisible);
        }
    }
}
