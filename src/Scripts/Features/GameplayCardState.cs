/*
 * A serializable suit and value pair for one card. Profiles store these as collected wild cards,
 * and gameplay levels store them as card states.
 */
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class GameplayCardState
    {
        [SerializeField] private int suit;
        [SerializeField] private int value;

        public int Suit
        {
            get
            {
                return suit;
            }

            set
            {
                suit = value;
            }
        }

        public int Value
        {
            get
            {
                return value;
            }

            set
            {
                this.value = value;
            }
        }
    }
}
