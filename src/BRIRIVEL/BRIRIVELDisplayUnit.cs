namespace BRIRIVEL
{
    public enum BRIRIVELDisplayUnit
    {
        CM,
        MM,
    }
}
