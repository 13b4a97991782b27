using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// A knob turned by dragging around its centre: a clockwise turn from the top runs the value
    /// from 0 to MaxValue, and each new value raises OnValueChanged.
    /// </summary>
    public class ZUI_Knob : MonoBehaviour, IDragHandler
    {
        public float MaxValue = 1f;
        public float KnobValue;
        public KnobFloatValueEvent OnValueChanged = new KnobFloatValueEvent();

        public void SetKnobValue(float v)
        {
            KnobValue = Mathf.Clamp(v, 0, MaxValue);
            // Turned clockwise, so the z rotation is negative.
            transform.eulerAngles = new Vector3(0, 0, -KnobValue / MaxValue * 360f);
            OnValueChanged.Invoke(KnobValue);
        }

        public void OnDrag(PointerEventData eventData)
        {
            var dir = eventData.position - (Vector2)transform.position;
            // Angle clockwise from straight up, in 0..360.
            var angle = 90f - Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            if (angle < 0)
            {
                angle += 360f;
            }
            SetKnobValue(angle / 360f * MaxValue);
        }
    }
}
