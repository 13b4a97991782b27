/*
 * Serializable settings bundle with an enable flag, a scale factor, and MinValue/MaxValue bounds
 * that have their own EnableLimit switch.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using BRIRIVEL.Event;

using DG.Tweening;

namespace Z.UI
{
    [System.Serializable]
    public struct ZDraggableDirection
    {
        public bool Enable;
        public float Scale;
        public bool EnableLimit;
        public float MaxValue;
        public float MinValue;
    }
}
