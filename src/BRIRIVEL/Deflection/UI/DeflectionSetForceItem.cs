/*
 * A draggable handle that reports its horizontal position to a delegate. During a drag, it passes
 * the x position through as given. HandleForceUpdate instead moves the handle by an offset within
 * the force limits and then reports the new x. Init must run first, because both paths call
 * m_Delegate.
 */
using UnityEngine;
using Z.UI;
using Z.UI.Extension;
using UnityEngine.EventSystems;

namespace BRIRIVEL.Deflection.UI {
    public class DeflectionSetForceItem : ZUIDraggableBase {
        private IDeflectionSetForceItemDelegate m_Delegate;

        public void Init(IDeflectionSetForceItemDelegate d){
            m_Delegate = d;
        }

        protected override void DoBeginDrag (PointerEventData eventData, Vector2 position)
        {
        }

        protected override void DoDrag (PointerEventData eventData, Vector2 position)
        {
           // No clamping is applied here, so the delegate receives the drag x as given.
           m_Delegate.UpdateForceValue(position.x);
        }

        protected override void DoEndDrag (PointerEventData eventData, Vector2 position)
        {
        }

        public void HandleForceUpdate(float offset){
            float posX = TargetRect.anchoredPosition.x + offset;
            // For example, an anchored x of 10 plus an offset of 5 gives 15, which is then held
            // between FORCE_MIN_X and FORCE_MAX_X.
            posX = Mathf.Clamp(posX, DeflectionSetForceController.FORCE_MIN_X, DeflectionSetForceController.FORCE_MAX_X);
            TargetRect.SetAnchoredPosX(posX);
            m_Delegate.UpdateForceValue(posX);
        }
    }
}
