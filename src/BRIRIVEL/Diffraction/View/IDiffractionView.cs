/*
 * View contract: Init takes a controller, and the experiment image is set from two sprites or
 * reset.
 */
using BRIRIVEL.Diffraction.Controller;
using UnityEngine;

namespace BRIRIVEL.Diffraction.View
{
    public interface IDiffractionView
    {
        void ResetExperimentImage();
        void UpdateExperimentImage(Sprite sp, Sprite sp2);
        void Init(IDiffractionController c);
    }
}
