/*
 * Scene reference holder that lets DiffractionApplication reach the diffraction view, laser
 * position panel, prepare view and color picker from one object.
 */
using UnityEngine;

namespace BRIRIVEL.Diffraction.View
{
    public class DiffractionViewFinder : MonoBehaviour
    {
        public DiffractionView DiffractionView;

        public DiffractionLaserPosition LaserPosition;
        public DiffractionPrepareView PrepareView;

        //picker
        public DiffractionTextureColorPicker ColorPicker;
    }
}
