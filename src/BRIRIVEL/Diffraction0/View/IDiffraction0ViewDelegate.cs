/*
 * Callbacks for changes to the x value, the y value or the whole position.
 */
using UnityEngine;

namespace BRIRIVEL.Diffraction0.View
{
    public interface IDiffraction0ViewDelegate
    {
        void OnPosXChange(float x);
        void OnPosYChange(float y);
        void OnPosChange(Vector2 pos);
    }
}
