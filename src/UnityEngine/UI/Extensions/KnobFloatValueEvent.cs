/*
 * A float UnityEvent subclass, marked Serializable so Unity can serialize it and show it in the
 * Inspector.
 */
using System;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    [System.Serializable]
    public class KnobFloatValueEvent : UnityEvent<float>
    { }

}
