namespace BRIRIVEL.Deflection
{
    /// <summary>
    /// The stored deflection type 0..3: 1a vibration, 1b force, 1c heating, 1d liquid sample.
    /// </summary>
    public enum DeflectionType : int
    {
        A = 0,
        B = 1,
        C = 2,
        D = 3,
    }
}
