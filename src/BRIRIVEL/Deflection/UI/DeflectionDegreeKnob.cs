/*
 * Wraps a UI knob whose value is a heat value. While the knob turns, the target text shows that
 * value converted by DeflectionController.HeatValueToDegree. Only when a drag ends does the last
 * value go to the delegate as the new target.
 */
using DG.Tweening;
using BRIRIVEL.Deflection.Controller;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace BRIRIVEL.Deflection.UI
{
    public class DeflectionDegreeKnob : MonoBehaviour
    {
        public Text DegreeText;
        public Text NowDegreeText;
        public ZUI_Knob UIKnob;
        private float m_TargetValue;

        private IDeflectionInteractItemDelegate m_Delegate;

        public void Init(IDeflectionInteractItemDelegate d)
        {
            m_Delegate = d;
        }

        public void UpdateValue(float v)
        {
            UIKnob.SetKnobValue(v);
        }

        public void HandleValueChange(float v)
        {
            m_TargetValue = v;
            DegreeText.text = DeflectionController.HeatValueToDegree(v).ToString("f1");
        }

        public void HandelDragStart()
        {
            // Dims the target text to half opacity over half a second while the knob is dragged.
            DegreeText.DOFade(0.5f, 0.5f);
        }

        public void HandleDragEnd()
        {
            DegreeText.DOFade(1f, 0.5f);
            // Sends the knob value, the heat value that the delegate converts into degrees.
            m_Delegate?.UpdateTargetHeatDegree(m_TargetValue);
        }

        public void UpdateNowDegreeText(float d)
        {
            NowDegreeText.text = d.ToString("f1");
        }
    }
}
