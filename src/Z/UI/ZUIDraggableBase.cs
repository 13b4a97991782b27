/*
 * Moves TargetRect's anchored position with pointer drags. Each axis has settings that can cap
 * every step and clamp the result. OnBeginDrag records the pointer. OnDrag turns each pointer
 * delta into a move and advances its pointer record by the applied delta. OnEndDrag closes the
 * gesture, and subclasses hook in through DoBeginDrag, DoDrag and DoEndDrag. If a move puts any
 * corner of TargetRect off screen, the rect jumps back to m_InitPosition and the rest of that
 * gesture's drag events are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Z.UI
{
    public class ZUIDraggableBase : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        [Header("Drag setting")]
        public RectTransform TargetRect;

        [Header("Direction")]
        public ZDraggableDirection Horizontal;
        public ZDraggableDirection Vertical;

        public bool CanDrag = true;

        /// <summary>
        /// This is the pointer position the next delta is measured from; it advances by the
        /// adjusted delta, not the raw one.
        /// </summary>
        protected Vector2 m_LastMousePosition;
        /// <summary>
        /// ResetPosition returns to this position; the field is serialized, so the value can come
        /// from the Inspector or from UpdateInitPosition.
        /// </summary>
        [SerializeField]
        protected Vector2 m_InitPosition;

        /// <summary>
        /// Set when a drag leaves the screen. It blocks OnDrag until the next OnBeginDrag or
        /// OnEndDrag clears it, and both clear it even when CanDrag is false.
        /// </summary>
        private bool m_ForceEndDrag;
        #region Interface

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (m_ForceEndDrag)
            {
                m_ForceEndDrag = false;
            }
            if (!CanDrag)
                return;
            m_LastMousePosition = eventData.position;
            DoBeginDrag(eventData, eventData.position);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!CanDrag)
                return;
            if (m_ForceEndDrag)
                return;
            // 计算屏幕变换
            var diff = eventData.position - m_LastMousePosition;
            diff = GetNewDiff(diff);
            // 用屏幕变换修正
            Vector3 oldPos = TargetRect.anchoredPosition;
            Vector3 newPos = GetNewPosition(oldPos, diff);
            //刷新
            TargetRect.anchoredPosition = newPos;
            // 修正盘子，如果超出屏幕则直接结束拖拽
            if (!IsRectTransformInsideScreen(TargetRect))
            {
                // This event still reports the reset position to DoDrag; the flag then stops the
                // drag events that follow.
                ResetPosition();
                newPos = TargetRect.anchoredPosition;
                m_ForceEndDrag = true;
            }
            // Because the recorded pointer moves only by the adjusted delta, a step that Scale
            // drops is not lost. With Scale 5 and the pointer moving 3 per event, the first delta
            // of 3 becomes 0, and the next measures 6 and moves 5.
            m_LastMousePosition += diff;
            DoDrag(eventData, newPos);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (m_ForceEndDrag)
            {
                m_ForceEndDrag = false;
            }

            if (!CanDrag)
                return;
            DoEndDrag(eventData, eventData.position);
        }
        // 开始拖拽
        protected virtual void DoBeginDrag(PointerEventData eventData, Vector2 position)
        {

        }
        // 拖拽ing
        protected virtual void DoDrag(PointerEventData eventData, Vector2 position)
        {

        }
        // 结束拖拽
        protected virtual void DoEndDrag(PointerEventData eventData, Vector2 position)
        {

        }
        #endregion

        #region Private Func
        private Vector2 GetNewDiff(Vector2 diff)
        {
            diff.x = ModifyDiffBySetting(diff.x, Horizontal);
            diff.y = ModifyDiffBySetting(diff.y, Vertical);
            return diff;
        }

        private float ModifyDiffBySetting(float v, ZDraggableDirection d)
        {
            // With Scale set, each axis step snaps to exactly plus or minus Scale, or to 0: Scale
            // 5 turns 12 into 5, -8 into -5 and -3 into 0. A Scale of 0 passes the delta through
            // unchanged.
            if (d.Enable && d.Scale != 0)
            {
                float sign = v > 0 ? 1 : -1;
                v = Mathf.Abs(v) > d.Scale ? d.Scale * sign : 0;
            }
            return v;
        }

        private Vector3 GetNewPosition(Vector3 oriPosition, Vector2 diff)
        {
            Vector3 newPos = oriPosition;
            newPos.x = ModifyPosBySetting(newPos.x, diff.x, Horizontal);
            newPos.y = ModifyPosBySetting(newPos.y, diff.y, Vertical);
            return newPos;
        }

        private float ModifyPosBySetting(float value, float diff, ZDraggableDirection d)
        {
            // A disabled axis keeps its value, but the limit is applied either way, so EnableLimit
            // alone still pulls an out-of-range value into MinValue..MaxValue on every drag event.
            if (d.Enable)
            {
                value += diff;
            }
            if (d.EnableLimit)
            {
                value = Mathf.Clamp(value, d.MinValue, d.MaxValue);
            }
            return value;
        }

        // 判断一个RectTransform是否在屏幕内
        private bool IsRectTransformInsideScreen(RectTransform rectTransform)
        {
            bool isInside = false;
            Vector3[] corners = new Vector3[4];
            // The world corners are compared against the screen's pixel rectangle, and all four
            // must lie inside it.
            rectTransform.GetWorldCorners(corners);
            int visibleCorners = 0;
            Rect rect = new Rect(0, 0, Screen.width, Screen.height);
            foreach (Vector3 corner in corners)
            {
                if (rect.Contains(corner))
                {
                    visibleCorners++;
                }
            }
            if (visibleCorners == 4)
            {
                isInside = true;
            }

            return isInside;
        }

        // 修正一个RectTransform在屏幕内
        private void ModifyRectTransformInsideScreen(RectTransform rectTransform)
        {
            // GetWorldCorners gives bottom-left, top-left, top-right and bottom-right, so each
            // loop moves its corner one unit diagonally toward the screen's interior until it is
            // inside. The steps for all four corners are added into one anchored-position offset.
            Vector3[] corners = new Vector3[4];
            rectTransform.GetWorldCorners(corners);
            Rect rect = new Rect(0, 0, Screen.width, Screen.height);
            Vector2 posOffset = Vector2.zero;
            while (!rect.Contains(corners[0]))
            {
                corners[0] += Vector3.right;
                posOffset += Vector2.right;
                corners[0] += Vector3.up;
                posOffset += Vector2.up;
            }

            while (!rect.Contains(corners[1]))
            {
                corners[1] += Vector3.right;
                posOffset += Vector2.right;
                corners[1] += Vector3.down;
                posOffset += Vector2.down;
            }

            while (!rect.Contains(corners[2]))
            {
                corners[2] += Vector3.left;
                posOffset += Vector2.left;
                corners[2] += Vector3.down;
                posOffset += Vector2.down;
            }

            while (!rect.Contains(corners[3]))
            {
                corners[3] += Vector3.left;
                posOffset += Vector2.left;
                corners[3] += Vector3.up;
                posOffset += Vector2.up;
            }

            rectTransform.anchoredPosition = rectTransform.anchoredPosition + posOffset;
        }
        #endregion

        public void UpdateInitPosition()
        {
            // Call this after placing TargetRect so that an off-screen drag snaps back to this
            // spot.
            m_InitPosition = TargetRect.anchoredPosition;
        }

        public void ResetPosition()
        {
            TargetRect.anchoredPosition = m_InitPosition;
        }
    }
}
