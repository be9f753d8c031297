/*
 * Declares seven delegate types, each taking no parameters and returning nothing, which
 * GameplayEvent uses as its separate handler slots.
 */
using UnityEngine.Events;

namespace MelsaVo
{
    public delegate void VoidDelegate();
    public delegate void BoolDelegate();
    public delegate void IntDelegate();
    public delegate void StringDelegate();
    public delegate void FloatDelegate();
    public delegate void DoubleDelegate();
    public delegate void ObjectDelegate();
}
