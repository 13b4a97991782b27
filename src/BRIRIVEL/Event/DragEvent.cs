/*
 * Handler signature receiving Unity pointer event data.
 */
using UnityEngine.EventSystems;

namespace BRIRIVEL.Event
{
    public delegate void DragEvent(PointerEventData eventData);
}
