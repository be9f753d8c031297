/*
 * Pairs a name with a UnityEvent in a serializable class, so that lists of these can be set in the
 * inspector and an event can be picked by its name.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    [System.Serializable]
    public class CustomEvent
    {
        [SerializeField]
        private string name = string.Empty;

        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        [SerializeField]
        private UnityEvent mainEvent = new UnityEvent();

        public UnityEvent MainEvent
        {
            get
            {
                return this.mainEvent;
            }

            set
            {
                this.mainEvent = value;
            }
        }
    }
}
