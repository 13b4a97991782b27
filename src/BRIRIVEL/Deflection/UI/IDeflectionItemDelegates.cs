using UnityEngine;

namespace BRIRIVEL.Deflection.UI
{
    public interface IDeflectionInteractItemDelegate
    {
        void UpdateTransform(bool isUser);

        /// <summary>
        /// v is the heat value, as the temperature controller sends it.
        /// </summary>
        void UpdateTargetHeatDegree(float v);

        void UpdateHeatDegree(float d);
    }

    public interface IDeflectionDragRotateItemDelegate
    {
        void ChangeCanDrag(bool enable);

        Vector2 GetRotatePosition();

        void UpdateRotateRect(float angle);
    }

    public interface IDeflectionSetForceItemDelegate
    {
        void UpdateForceValue(float v);
    }
}
