/*
 * A draggable screen whose horizontal anchored position maps linearly to a distance from 10 to 100
 * cm. Each drag step updates the arrow visibility and the distance text, and pushes the distance
 * to the controller. Begin and end drag also compute the distance for their log lines, so they
 * push it as well. Init must supply the controller before any drag.
 */
using Z.UI;
using UnityEngine;
using TMPro;
using BRIRIVEL.Diffraction.UI;
using BRIRIVEL.Diffraction.Controller;

namespace BRIRIVEL.Diffraction.UI
{
    public class DiffractionScreenItem : ZUIDraggableBase
    {

        public GameObject RightArrow;
        public GameObject LeftArrow;

        public TextMeshProUGUI DistanceText;

        private IDiffractionController m_DController;
        private readonly float MIN_DISTANCE = 10;
        private readonly float MAX_DISTANCE = 100;

        public void Init(IDiffractionController c)
        {
            m_DController = c;
        }

        protected override void DoDrag(UnityEngine.EventSystems.PointerEventData eventData, Vector2 position)
        {
            // The right arrow shows while the screen is short of Horizontal.MaxValue, and the left
            // one while it is past MinValue; at either end, that side's arrow hides.
            SetArrowActive(RightArrow, TargetRect.anchoredPosition.x < Horizontal.MaxValue);
            SetArrowActive(LeftArrow, TargetRect.anchoredPosition.x > Horizontal.MinValue);

            DistanceText.text = GetCurrentDistance();
        }

        private void SetArrowActive(GameObject a,bool isOut)
        {
            // SetActive is called only when the state actually changes.
            if(a.activeInHierarchy != isOut)
            {
                a.SetActive(isOut);
            }
        }

        private string GetCurrentDistance()
        {
            
            float d = MIN_DISTANCE;

            float x = TargetRect.anchoredPosition.x;

            // Floor gives whole centimetres. For example, with MinValue -200, MaxValue 200 and x
            // 0, the fraction is 0.5, 90 * 0.5 = 45, so d = 55; at MaxValue, d = 100.
            d += Mathf.Floor((MAX_DISTANCE - MIN_DISTANCE) * ((x - Horizontal.MinValue) / (Horizontal.MaxValue - Horizontal.MinValue)));

            // Each call pushes the distance to the controller, which refreshes the experiment
            // image, including the calls made only for logging.
            m_DController.UpdateCurrentDistance(d);

            // "f2" prints two decimals, for example "55.00 cm".
            return d.ToString("f2") + " cm";
        }


        protected override void DoEndDrag(UnityEngine.EventSystems.PointerEventData eventData, Vector2 position)
        {
            BRIRIVELDebug.Log("End drag screen to " + GetCurrentDistance(), true);
        }

        protected override void DoBeginDrag(UnityEngine.EventSystems.PointerEventData eventData, Vector2 position)
        {
            BRIRIVELDebug.Log("Start drag screen from " + GetCurrentDistance(), true);
        }
    }
}
