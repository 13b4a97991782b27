using BRIRIVEL.Diffraction.UI;

namespace BRIRIVEL.Event
{
    /// <summary>
    /// Handler taking the laser type that is now mounted.
    /// </summary>
    public delegate void LaserTypeEvent(DiffractionLaserType eventData);
}
