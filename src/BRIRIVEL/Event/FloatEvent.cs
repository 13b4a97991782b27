/*
 * Handler signature carrying a single float value.
 */
namespace BRIRIVEL.Event
{
    public delegate void FloatEvent(float eventData);
}
