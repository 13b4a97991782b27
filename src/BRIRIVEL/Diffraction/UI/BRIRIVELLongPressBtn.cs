/*
 * Repeats TargetBtn's click while the pointer is held down, and shows TargetImage in white only
 * during the press. The first click fires after FirstFrameRate fixed steps, and each later one
 * after FrameRate steps. Counting in FixedUpdate ties timing to the fixed timestep: at 0.02 s, 30
 * steps is 0.6 s and 6 steps is 0.12 s.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace BRIRIVEL.Diffraction.UI
{
    public class BRIRIVELLongPressBtn : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
    {
        public Button TargetBtn;
        public Image TargetImage;
        public int FrameRate = 6;
        public int FirstFrameRate = 30;
        private int m_NowFrame;


        private bool m_IsLongPress = false;
        private bool m_IsFirstLongPress = true;
        
        void FixedUpdate()
        {
            if (m_IsLongPress)
            {
                m_NowFrame++;
                // m_IsFirstLongPress selects the longer first delay; it is cleared at the first
                // click and restored on release.
                if (m_NowFrame >= (m_IsFirstLongPress ? FirstFrameRate: FrameRate))
                {
                    m_IsFirstLongPress = false;
                    m_NowFrame = 0;
                    TargetBtn.onClick.Invoke();
                }
            }
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            m_IsLongPress = true;
            TargetImage.color = Color.white;
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            m_IsFirstLongPress = true;
            m_IsLongPress = false;
            // Resetting the counter makes each new press wait the full first delay again.
            m_NowFrame = 0;
            TargetImage.color = Color.clear;
        }
    }
}
