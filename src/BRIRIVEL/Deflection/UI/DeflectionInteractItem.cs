/*
 * Makes a draggable UI item, placed by TargetRect and rotated by RotateRect, that buttons can also
 * nudge and a drag handle can rotate. Every move ends in UpdateTransform, which notifies the
 * delegate and rewrites the position and angle readout. Loading from a saved "x,y,angle" string
 * skips that notification. Hovering fades a set of control panels in or out, each with its own
 * tween, which is killed before a new one starts.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Z.UI;
using Z.UI.Extension;

namespace BRIRIVEL.Deflection.UI
{
    public class DeflectionInteractItem : ZUIDraggableBase, IPointerEnterHandler, IPointerExitHandler, IDeflectionDragRotateItemDelegate
    {
        [Space]
        public TextMeshProUGUI TransformText;
        public CanvasGroup[] ControlCanvasGroups;
        public RectTransform RotateRect;
        public DeflectionDragRotateItem DragRotateItem;

        [Space]
        public bool RotateLimit;
        public float RotateMax;
        public float RotateMin;
        public BRIRIVELDisplayUnit DisplayUnit;

        /// <summary>
        /// One tween slot for each entry of ControlCanvasGroups, at the same index; a null slot
        /// means no tween is running.
        /// </summary>
        private Tweener[] m_ControlTweeners;

        private IDeflectionInteractItemDelegate m_Delegate;

        void Start()
        {
            m_ControlTweeners = new Tweener[ControlCanvasGroups.Length];
        }

        public void Init(IDeflectionInteractItemDelegate d, string transData)
        {
            m_Delegate = d;
            // Makes this item the rotate handle's delegate, so handle drags arrive in the
            // IDeflectionDragRotateItemDelegate methods below.
            DragRotateItem.Init(this);
            SetTransform(transData);
        }

        #region control btns

        public void OnUpBtnClick()
        {
            // Each button nudges by 0.1 anchored units, or by 0.1 degrees for the rotate buttons,
            // and notifies the delegate as a drag would.
            TargetRect.SetAnchoredPosOffsetY(0.1f);
            LogTransform("[UP]");
            UpdateTransform(true);
        }

        public void OnDownBtnClick()
        {
            TargetRect.SetAnchoredPosOffsetY(-0.1f);
            LogTransform("[DOWN]");
            UpdateTransform(true);
        }

        public void OnRightBtnClick()
        {
            TargetRect.SetAnchoredPosOffsetX(0.1f);
            LogTransform("[RIGHT]");
            UpdateTransform(true);
        }

        public void OnLeftBtnClick()
        {
            TargetRect.SetAnchoredPosOffsetX(-0.1f);
            LogTransform("[LEFT]");
            UpdateTransform(true);
        }

        public void OnClockBtnClick()
        {
            RotateRect.SetRotateOffsetZ(-0.1f);
            LogTransform("[CLOCK]");
            UpdateTransform(true);
        }

        public void OnCounterClockBtnClick()
        {
            RotateRect.SetRotateOffsetZ(0.1f);
            LogTransform("[COUNTER CLOCK]");
            UpdateTransform(true);
        }

        #endregion

        #region transform

        public void SetTransform(string data)
        {
            // Expects at least three comma-separated numbers; fewer throw
            // IndexOutOfRangeException, and a token that is not a number throws from float.Parse.
            var vs = data.Split(',');
            TargetRect.SetAnchoredPosX(float.Parse(vs[0]));
            TargetRect.SetAnchoredPosY(float.Parse(vs[1]));
            // The stored angle is clockwise positive, as GetEulerAngleZ reads it, so it is negated
            // on load and a saved value comes back unchanged.
            RotateRect.SetRotateZ(-float.Parse(vs[2]));

            // Passing false keeps loading from notifying the delegate, so the view does not
            // redraw, save or reset its timer while items are being initialised.
            UpdateTransform(false);
        }

        public string GetTransform()
        {
            var p = TargetRect.anchoredPosition;
            var a = RotateRect.GetEulerAngleZ();
            // Same "x,y,angle" layout that SetTransform reads.
            return $"{p.x},{p.y},{a}";
        }

        #endregion

        #region drag handler

        protected override void DoBeginDrag(UnityEngine.EventSystems.PointerEventData eventData, Vector2 position)
        {
            LogTransform("start drag");
        }

        protected override void DoDrag(UnityEngine.EventSystems.PointerEventData eventData, Vector2 position)
        {
            // Refreshes and notifies on every drag step, not only at the end of the drag.
            UpdateTransform();
        }

        protected override void DoEndDrag(UnityEngine.EventSystems.PointerEventData eventData, Vector2 position)
        {
            LogTransform("end drag");
        }

        #endregion

        #region pointor handler


        void IPointerEnterHandler.OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
        {
            CheckControlTweener();
            for (var i = 0; i < ControlCanvasGroups.Length; i++)
            {
                var cg = ControlCanvasGroups[i];
                // Alpha is reset before each fade so the fade always starts from fully hidden,
                // even when an earlier fade was cut short.
                cg.alpha = 0;
                cg.SetActive(true);
                m_ControlTweeners[i] = cg.DOFade(1, 0.3f);
            }
        }

        void IPointerExitHandler.OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
        {
            CheckControlTweener();
            for (var i = 0; i < ControlCanvasGroups.Length; i++)
            {
                var cg = ControlCanvasGroups[i];
                cg.alpha = 1;
                cg.SetActive(false);
                m_ControlTweeners[i] = cg.DOFade(0, 0.3f);
            }
        }

        private void CheckControlTweener()
        {
            for (var i = 0; i < m_ControlTweeners.Length; i++)
            {
                var tw = m_ControlTweeners[i];
                if (tw != null)
                {
                    // Kill(false) stops the tween where it is without jumping to its end value.
                    tw.Kill(false);
                    m_ControlTweeners[i] = null;
                }
            }
        }

        #endregion

        private void UpdateTransform(bool notify = true)
        {
            // The delegate is told first, as a user change, whenever notify is true.
            if (notify)
            {
                m_Delegate?.UpdateTransform(true);
            }

            var p = TargetRect.anchoredPosition;
            var angle = RotateRect.GetEulerAngleZ();

            // For a unit other than CM or MM the text keeps its previous value.
            var ratio = 1f;
            switch (DisplayUnit)
            {
                case BRIRIVELDisplayUnit.CM:
                    ratio = DeflectionApplication.ExperimentRatioToCM;
                    // Anchored units times the experiment ratio give centimetres, shown with one
                    // decimal; MM below uses its own ratio and shows no decimals.
                    var cmX = p.x * ratio;
                    var cmY = p.y * ratio;
                    TransformText.text = ("(" + cmX.ToString("0.0") + "(cm), " + cmY.ToString("0.0") + "(cm)), " + angle.ToString("0.0"));
                    break;
                case BRIRIVELDisplayUnit.MM:
                    ratio = DeflectionApplication.ExperimentRatioToMM;
                    var mmX = p.x * ratio;
                    var mmY = p.y * ratio;
                    TransformText.text = ("(" + mmX.ToString("0") + " mm, " + mmY.ToString("0") + " mm), " + angle.ToString("0.0") + " ");
                    break;
            }
        }

        #region rotate delegate

        void IDeflectionDragRotateItemDelegate.ChangeCanDrag(bool enable)
        {
            // CanDrag, which comes from the base class, is false from the start of a rotate drag
            // until its end.
            CanDrag = enable;
            LogTransform(CanDrag ? "end rotate" : "start rotate");
        }

        Vector2 IDeflectionDragRotateItemDelegate.GetRotatePosition()
        {
            return RotateRect.transform.position;
        }

        void IDeflectionDragRotateItemDelegate.UpdateRotateRect(float angle)
        {
            if (RotateLimit)
            {
                // With limits of -30 and 30, a handle angle of -90 becomes -30.
                angle = Mathf.Clamp(angle, RotateMin, RotateMax);
            }
            RotateRect.SetRotateZ(angle);
            UpdateTransform();
        }

        #endregion

        private void LogTransform(string state)
        {
            var p = TargetRect.anchoredPosition;
            var angle = RotateRect.GetEulerAngleZ();
            BRIRIVELDebug.Log($"{gameObject.name} {state} : ({p.x.ToString("0.000")}, {p.y.ToString("0.000")}), {angle.ToString("0.000")}");
        }
    }
}
