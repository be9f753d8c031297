/*
 * Drives one UI window: it keeps the game's window-active flag raised while the object is enabled,
 * plays animator states by name, and looks up named entries in an inspector-filled CustomEvent
 * list. A caller can fire an entry directly by name, or select one with SetCurrentEvent and fire
 * it later with InvokeCurrentEvent, which clears the selection afterwards. The selected entry is
 * the only state shared between those calls.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    public class Window : MonoBehaviour
    {
        //*********************************************************************
        // fields
        //*********************************************************************

        #region Fields



        #endregion Fileds


        //*********************************************************************
        // properties
        //*********************************************************************

        #region Properties

        [Space]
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

        [Space]
        [SerializeField]
        private Animator animator = null;

        public Animator Animator
        {
            get
            {
                return this.animator;
            }

            set
            {
                this.animator = value;
            }
        }

        [Space]
        [SerializeField]
        private List<CustomEvent> customEvents = null;

        public List<CustomEvent> CustomEvents
        {
            get
            {
                return this.customEvents;
            }

            set
            {
                this.customEvents = value;
            }
        }

        /// <summary>
        /// Has no SerializeField, so Unity does not save it; it only holds the selection made at
        /// runtime.
        /// </summary>
        [Space]
        [HideInInspector]
        private CustomEvent currenCustomEvent = null;

        public CustomEvent CurrentCustomEvent
        {
            get
            {
                return this.currenCustomEvent;
            }

            set
            {
                this.currenCustomEvent = value;
            }
        }

        #endregion Properies


        //*********************************************************************
        // unity events
        //*********************************************************************

        #region Unity Events

        private void OnEnable()
        {
            Game.Instance.AnyWindowActive = true;
        }

        private void OnDisable()
        {
            Game.Instance.AnyWindowActive = false;
        }

        private void FixedUpdate()
        {
            // Re-raised on every fixed step while enabled, so if another window's OnDisable has
            // cleared the shared flag, this still-open window sets it back within one physics
            // step.
            Game.Instance.AnyWindowActive = true;
        }

        #endregion Events


        //*********************************************************************
        // methods
        //*********************************************************************

        #region Methods

        public void PlayAnimation(string animation)
        {
            // The null-conditional skips the call when no Animator is assigned; the string is a
            // state name passed straight to Animator.Play.
            this.Animator?.Play(animation);
        }

        /// <summary>
        /// Linear search where the first entry whose Name matches wins; when none matches, the
        /// current selection is left as it was rather than cleared.
        /// </summary>
        public void SetCurrentEvent(string name)
        {
            for(int i = 0; i < this.CustomEvents.Count; i++)
            {
                if(this.CustomEvents[i].Name == name)
                {
                    this.CurrentCustomEvent = this.CustomEvents[i];
                    return;
                }
            }
        }

        public void ResetCurrentEvent()
        {
            this.CurrentCustomEvent = null;
        }

        /// <summary>
        /// Invokes and then clears, so each selection fires at most once; with nothing selected,
        /// nothing is invoked.
        /// </summary>
        public void InvokeCurrentEvent()
        {
            this.CurrentCustomEvent?.MainEvent.Invoke();
            this.CurrentCustomEvent = null;
        }

        /// <summary>
        /// Fires the first matching entry without touching CurrentCustomEvent; no match does
        /// nothing.
        /// </summary>
        public void InvokeEvent(string name)
        {
            for(int i = 0; i < this.CustomEvents.Count; i++)
            {
                if(this.CustomEvents[i].Name == name)
                {
                    this.CustomEvents[i].MainEvent.Invoke();
                    return;
                }
            }
        }

        public void SetActive(bool value)
        {
            this.gameObject.SetActive(value);
        }

        public void Destroy()
        {
            // Inside this parameterless method, the one-argument call resolves to the inherited
            // UnityEngine.Object.Destroy, so it removes the whole GameObject, not just this
            // component.
            Destroy(this.gameObject);
        }

        #endregion Methods
    }
}
