/*
 * A draggable laser label. Init sets its text and type, stacks it at x -400 and y -(40 + (index -
 * 1) * 30), so index 1 sits at -40 and index 3 at -100, and then calls UpdateInitPosition. When a
 * drag ends with LaserRect set, the label tweens to LaserRect over 0.5 s and then calls
 * DoChangeType on that object's DiffractionLaserPosition; otherwise it calls ResetPosition.
 */
using Z.UI;
using TMPro;
using System;

using BRIRIVEL.Diffraction.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BRIRIVEL.Diffraction.UI
{
    public class DiffractionLaserItem : ZUIDraggableBase
    {
        public RectTransform LaserRect;
        public DiffractionLaserType Type;
        public TextMeshProUGUI Text;

        protected override void DoEndDrag(UnityEngine.EventSystems.PointerEventData eventData, Vector2 position) {

            BRIRIVELDebug.Log(string.Format("End drag laser {0}", Type), true);
            if(LaserRect != null)
            {
                TargetRect.DOMove(LaserRect.position, 0.5f, false).OnComplete(() =>
                {
                    // Runs only after the move completes; LaserRect must carry a
                    // DiffractionLaserPosition component, or GetComponent returns null.
                    LaserRect.GetComponent<DiffractionLaserPosition>().DoChangeType();
                });
            } else
            {
                ResetPosition();
            }
        }

        public void Init(float length, int typeIndex)
        {
            Text.text = string.Format("{0}nm", length);
            Type = (DiffractionLaserType)typeIndex;

            // The position is set before UpdateInitPosition, so the stacked spot is the one
            // recorded.
            TargetRect.anchoredPosition = new Vector2(-400f, -(40 + (typeIndex - 1) * 30));
            UpdateInitPosition();
        }


        protected override void DoBeginDrag(UnityEngine.EventSystems.PointerEventData eventData, Vector2 position)
        {
            BRIRIVELDebug.Log(string.Format("Start drag laser {0}", Type), true);
        }
    }
}
