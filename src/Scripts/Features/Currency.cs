/*
 * Holds one currency type and its amount as Unity-serialized private fields. The amount never
 * drops below zero through the property, and the two-argument constructor goes through the
 * properties, so it clamps too.
 */
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class Currency
    {
        [SerializeField] private CurrencyTypes type;
        [SerializeField] private int quantity;

        public CurrencyTypes Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }

        public int Quantity
        {
            get
            {
                return quantity;
            }

            set
            {
                // Negative input is clamped rather than rejected, so setting -5 stores 0.
                if (value < 0)
                {
                    value = 0;
                }
                quantity = value;
            }
        }

        public Currency() { }

        public Currency(CurrencyTypes type, int quantity)
        {
            Type = type;
            // Assigning through the property rather than the field applies the clamp, so new
            // Currency(t, -3) ends with Quantity 0.
            Quantity = quantity;
        }
    }
}
