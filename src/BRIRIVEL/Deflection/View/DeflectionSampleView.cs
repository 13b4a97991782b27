/*
 * Highlights one sample button at a time and forwards the chosen index to the delegate. Start
 * marks button 3 as selected. A click resets every image to UnSelectColor, casts the index to
 * DeflectionSampleType, notifies the delegate and then colours the clicked button. Init must run
 * before the first click, because the delegate is called without a null check.
 */
using BRIRIVEL.Deflection.View;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRIVEL.Deflection.View
{
    public class DeflectionSampleView : MonoBehaviour
    {

        public Image[] ButtonImages;

        public Color SelectColor;
        public Color UnSelectColor;

        private DeflectionSampleType m_Type;
        private IDeflectionLiquidViewDelegate m_Delegate;

        void Start()
        {
            ResetBtnColor();
            ButtonImages[3].color = SelectColor;
        }

        public void Init(IDeflectionLiquidViewDelegate d)
        {
            m_Delegate = d;
        }

        public void HandleSampleBtnClick(int t)
        {
            
            ResetBtnColor();

            m_Type = (DeflectionSampleType)t;

            BRIRIVELDebug.Log(string.Format("Update liquid type : {0}",m_Type), true);

            m_Delegate.OnUpdateSample(t);

            // The same t indexes both the enum and ButtonImages, so the button order must match
            // the enum order.
            ButtonImages[t].color = SelectColor;
        }

        private void ResetBtnColor()
        {
            foreach (var btnImg in ButtonImages)
            {
                btnImg.color = UnSelectColor;
            }
        }
    }
}
