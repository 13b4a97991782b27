/*
 * Handler signature carrying a single bool value.
 */
namespace BRIRIVEL.Event
{
    public delegate void BoolEvent(bool eventData);
}
