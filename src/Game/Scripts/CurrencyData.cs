/*
 * A serializable pairing of a currency type with the sprite used for it.
 */
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class CurrencyData
    {
        [SerializeField] CurrencyTypes type;
        [SerializeField] Sprite sprite;

        public CurrencyTypes Type { get => type; set => type = value; }
        public Sprite Sprite { get => sprite; set => sprite = value; }
    }
}
