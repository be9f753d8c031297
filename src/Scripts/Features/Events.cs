/*
 * Wraps one named gameplay event around seven parameterless delegate slots and fires either the
 * slot picked by a serialized type or the slot a caller names. Handlers are added and removed
 * either by their runtime delegate type or by an explicit type tag. Every slot shares one
 * triggered flag. Initialize has to run before any Invoke: it puts a no-op handler into every
 * slot, so a slot nobody subscribed to does not throw when it is called. Once triggered, an event
 * that is not repeatable ignores every later Invoke.
 */
using UnityEngine;

namespace MelsaVo
{
    /// <summary>
    /// Serializable, so Unity can store the name, type and both flags inline in a containing
    /// component. The delegate fields are private and lack SerializeField, so they are not
    /// serialized and start out null after loading.
    /// </summary>
    [System.Serializable]
    public class GameplayEvent
    {
        [SerializeField] private string name;
        /// <summary>
        /// Chooses which slot the parameterless Invoke fires; Invoke(DelegatesTypes) ignores it.
        /// </summary>
        [Space, SerializeField] private DelegatesTypes delegateEventType;
        /// <summary>
        /// Serialized, so a value saved as true in the inspector makes a non-repeatable event skip
        /// every Invoke from the start.
        /// </summary>
        [Space, SerializeField] private bool isTriggered;
        /// <summary>
        /// When true, Invoke fires on every call whatever IsTriggered holds.
        /// </summary>
        [Space, SerializeField] private bool isRepeatable;
        [Space, HideInInspector] private VoidDelegate voidEvent;
        [HideInInspector] private BoolDelegate boolEvent;
        [HideInInspector] private IntDelegate intEvent;
        [HideInInspector] private StringDelegate stringEvent;
        [HideInInspector] private FloatDelegate floatEvent;
        [HideInInspector] private DoubleDelegate doubleEvent;
        [HideInInspector] private ObjectDelegate objectEvent;

        /// <summary>
        /// Name is only stored and exposed here; nothing in this class reads it.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Private, so the chosen slot can only be set through serialized data.
        /// </summary>
        private DelegatesTypes DelegateEventType
        {
            get
            {
                return delegateEventType;
            }

            set
            {
                delegateEventType = value;
            }
        }

        public bool IsTriggered
        {
            get
            {
                return isTriggered;
            }

            set
            {
                isTriggered = value;
            }
        }

        public bool IsRepeatable
        {
            get
            {
                return isRepeatable;
            }

            set
            {
                isRepeatable = value;
            }
        }

        /// <summary>
        /// The public setters replace a slot's whole invocation list. Assigning null removes the
        /// Stopper added by Initialize as well, and Invoke then throws for that slot.
        /// </summary>
        public VoidDelegate VoidEvent
        {
            get
            {
                return voidEvent;
            }

            set
            {
                voidEvent = value;
            }
        }

        public BoolDelegate BoolEvent
        {
            get
            {
                return boolEvent;
            }

            set
            {
                boolEvent = value;
            }
        }

        public IntDelegate IntEvent
        {
            get
            {
                return intEvent;
            }

            set
            {
                intEvent = value;
            }
        }

        public StringDelegate StringEvent
        {
            get
            {
                return stringEvent;
            }

            set
            {
                stringEvent = value;
            }
        }

        public FloatDelegate FloatEvent
        {
            get
            {
                return floatEvent;
            }

            set
            {
                floatEvent = value;
            }
        }

        public DoubleDelegate DoubleEvent
        {
            get
            {
                return doubleEvent;
            }

            set
            {
                doubleEvent = value;
            }
        }

        public ObjectDelegate ObjectEvent
        {
            get
            {
                return objectEvent;
            }

            set
            {
                objectEvent = value;
            }
        }

        /// <summary>
        /// Adds the private no-op Stopper to each of the seven slots, so none of them stays null
        /// and the direct delegate calls in Invoke cannot throw NullReferenceException. Calling it
        /// twice adds Stopper twice, which only adds a second empty call.
        /// </summary>
        public void Initialize()
        {
            VoidEvent += Stopper;
            BoolEvent += Stopper;
            IntEvent += Stopper;
            StringEvent += Stopper;
            FloatEvent += Stopper;
            DoubleEvent += Stopper;
            ObjectEvent += Stopper;
        }

        public void Invoke()
        {
            // Equivalent to !IsTriggered || IsRepeatable. A non-repeatable event fires on its
            // first call and sets IsTriggered, so a second call evaluates (false && true) || false
            // and skips. A repeatable event passes every time.
            if ((!IsTriggered && !IsRepeatable) || IsRepeatable)
            {
                // Set before the handlers run, so a handler that calls Invoke again on a
                // non-repeatable event is blocked instead of re-entering. If the type matches no
                // case, the event still counts as triggered.
                IsTriggered = true;

                switch (DelegateEventType)
                {
                    case DelegatesTypes.Void:
                        // Called without a null check, so an empty slot throws here unless
                        // Initialize ran first.
                        VoidEvent();
                        break;

                    case DelegatesTypes.Bool:
                        BoolEvent();
                        break;

                    case DelegatesTypes.Int:
                        IntEvent();
                        break;

                    case DelegatesTypes.String:
                        StringEvent();
                        break;

                    case DelegatesTypes.Float:
                        FloatEvent();
                        break;

                    case DelegatesTypes.Double:
                        DoubleEvent();
                        break;

                    case DelegatesTypes.Object:
                        ObjectEvent();
                        break;
                }
            }
        }

        /// <summary>
        /// Same gate and flag as Invoke(), but fires the slot given by type. Both overloads share
        /// IsTriggered, so firing any slot this way also uses up the single Invoke() of a
        /// non-repeatable event.
        /// </summary>
        public void Invoke(DelegatesTypes type)
        {
            if ((!IsTriggered && !IsRepeatable) || IsRepeatable)
            {
                IsTriggered = true;

                switch (type)
                {
                    case DelegatesTypes.Void:
                        VoidEvent();
                        break;

                    case DelegatesTypes.Bool:
                        BoolEvent();
                        break;

                    case DelegatesTypes.Int:
                        IntEvent();
                        break;

                    case DelegatesTypes.String:
                        StringEvent();
                        break;

                    case DelegatesTypes.Float:
                        FloatEvent();
                        break;

                    case DelegatesTypes.Double:
                        DoubleEvent();
                        break;

                    case DelegatesTypes.Object:
                        ObjectEvent();
                        break;
                }
            }
        }

        /// <summary>
        /// Subscribes a handler to the slot that matches its exact runtime delegate type. Delegate
        /// types are sealed, so a VoidDelegate instance always reports typeof(VoidDelegate). A
        /// delegate of any other type falls through every branch and is ignored without error, and
        /// a null argument throws from GetType.
        /// </summary>
        public void AddEvent(object delegateEvent)
        {
            System.Type type = delegateEvent.GetType();

            if (type == typeof(VoidDelegate))
            {
                VoidEvent += (VoidDelegate)delegateEvent;
            }
            else if (type == typeof(BoolDelegate))
            {
                BoolEvent += (BoolDelegate)delegateEvent;
            }
            else if (type == typeof(IntDelegate))
            {
                IntEvent += (IntDelegate)delegateEvent;
            }
            else if (type == typeof(StringDelegate))
            {
                StringEvent += (StringDelegate)delegateEvent;
            }
            else if (type == typeof(FloatDelegate))
            {
                FloatEvent += (FloatDelegate)delegateEvent;
            }
            else if (type == typeof(DoubleDelegate))
            {
                DoubleEvent += (DoubleDelegate)delegateEvent;
            }
            else if (type == typeof(ObjectDelegate))
            {
                ObjectEvent += (ObjectDelegate)delegateEvent;
            }
        }

        /// <summary>
        /// Subscribes by an explicit type tag instead of inspecting the object. The cast throws
        /// InvalidCastException if the handler's type does not match the tag. A null handler casts
        /// without error, and += null leaves the slot unchanged.
        /// </summary>
        public void AddEvent(DelegatesTypes type, object delegateEvent)
        {
            switch (type)
            {
                case DelegatesTypes.Void:
                    VoidEvent += (VoidDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Bool:
                    BoolEvent += (BoolDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Int:
                    IntEvent += (IntDelegate)delegateEvent;
                    break;

                case DelegatesTypes.String:
                    StringEvent += (StringDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Float:
                    FloatEvent += (FloatDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Double:
                    DoubleEvent += (DoubleDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Object:
                    ObjectEvent += (ObjectDelegate)delegateEvent;
                    break;
            }
        }

        /// <summary>
        /// Mirror of AddEvent(object). Here -= removes the last matching occurrence from the slot's
        /// invocation list, and removing a handler that was never added leaves the slot unchanged.
        /// Handlers added through AddEvent can be removed while the Stopper from Initialize stays
        /// in place.
        /// </summary>
        public void RemoveEvent(object delegateEvent)
        {
            System.Type type = delegateEvent.GetType();

            if (type == typeof(VoidDelegate))
            {
                VoidEvent -= (VoidDelegate)delegateEvent;
            }
            else if (type == typeof(BoolDelegate))
            {
                BoolEvent -= (BoolDelegate)delegateEvent;
            }
            else if (type == typeof(IntDelegate))
            {
                IntEvent -= (IntDelegate)delegateEvent;
            }
            else if (type == typeof(StringDelegate))
            {
                StringEvent -= (StringDelegate)delegateEvent;
            }
            else if (type == typeof(FloatDelegate))
            {
                FloatEvent -= (FloatDelegate)delegateEvent;
            }
            else if (type == typeof(DoubleDelegate))
            {
                DoubleEvent -= (DoubleDelegate)delegateEvent;
            }
            else if (type == typeof(ObjectDelegate))
            {
                ObjectEvent -= (ObjectDelegate)delegateEvent;
            }
        }

        /// <summary>
        /// Mirror of AddEvent(DelegatesTypes, object), with the same cast rules. A handler
        /// subscribed under one tag has to be removed under the same tag.
        /// </summary>
        public void RemoveEvent(DelegatesTypes type, object delegateEvent)
        {
            switch (type)
            {
                case DelegatesTypes.Void:
                    VoidEvent -= (VoidDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Bool:
                    BoolEvent -= (BoolDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Int:
                    IntEvent -= (IntDelegate)delegateEvent;
                    break;

                case DelegatesTypes.String:
                    StringEvent -= (StringDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Float:
                    FloatEvent -= (FloatDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Double:
                    DoubleEvent -= (DoubleDelegate)delegateEvent;
                    break;

                case DelegatesTypes.Object:
                    ObjectEvent -= (ObjectDelegate)delegateEvent;
                    break;
            }
        }

        /// <summary>
        /// Empty target for Initialize; its void() signature fits all seven delegate types.
        /// </summary>
        private void Stopper() { }
    }
}
