/*
 * Contract for a model holding a laser type, a scalar distance and an on flag, plus a toggle and
 * an availability check.
 */
using BRIRIVEL.Diffraction.UI;
using UnityEngine;

namespace BRIRIVEL.Diffraction.Model
{
    public interface IDiffractionModel
    {
        DiffractionLaserType LaserType { get; set; }

        float Distance { get; set; }

        bool IsOn { get; set; }

        void ToggleIsOn();

        bool IsExperimentAvaliable();
    }
}
