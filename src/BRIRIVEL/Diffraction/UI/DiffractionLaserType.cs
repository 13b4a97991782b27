/*
 * Int-backed laser choices; None is 0, so an unset value reads as None.
 */
namespace BRIRIVEL.Diffraction.UI
{
    public enum DiffractionLaserType : int
    {
        None = 0,
        A = 1,
        B = 2,
        C = 3,
    }
}
