/*
 * Receives pointer down and pointer up events for its object, but both handlers have empty bodies,
 * so presses have no effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace BRIRIVEL.Diffraction.UI
{
    public class BRIRIVELEightPressBtn : MonoBehaviour, IPointerDownHandler,IPointerUpHandler
    {
        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
        }
    }
}
