/*
 * Turns pointer drags on a handle into an absolute rotation angle around a pivot that the delegate
 * supplies, and has the delegate suspend its own drag from the start of the drag to its end.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace BRIRIVEL.Deflection.UI
{
    public class DeflectionDragRotateItem : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        private IDeflectionDragRotateItemDelegate m_Delegate;

        public void Init(IDeflectionDragRotateItemDelegate d)
        {
            m_Delegate = d;
        }

        #region drag handler

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            m_Delegate?.ChangeCanDrag(false);
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            var targetPosition = eventData.position - m_Delegate.GetRotatePosition();
            var newAngle = Mathf.Atan2(targetPosition.y, targetPosition.x) * Mathf.Rad2Deg;
            // Subtracting 90 makes a pointer straight above the pivot give 0, since atan2(1, 0) is
            // 90 degrees; a pointer directly to the right gives -90.
            m_Delegate?.UpdateRotateRect(newAngle - 90);
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            m_Delegate?.ChangeCanDrag(true);
        }

        #endregion
    }
}
