/*
 * Model contract with a two-dimensional Distance, a read-only RealDistance and two distance
 * setters: ForceUpdateDistance takes a position, UpdateDistance an offset.
 */
using BRIRIVEL.Diffraction.UI;
using UnityEngine;

namespace BRIRIVEL.Diffraction0.Model
{
    public interface IDiffraction0Model
    {
        DiffractionLaserType LaserType { get; set; }

        Vector2 Distance { get; set; }

        Vector2 RealDistance { get; }

        bool IsOn { get; set; }

        void ForceUpdateDistance(Vector2 pos);

        void UpdateDistance(Vector2 offset);

        void ToggleIsOn();

        bool IsExperimentAvaliable();
    }
}
