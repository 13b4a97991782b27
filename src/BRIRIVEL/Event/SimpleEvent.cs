/*
 * Handler signature with no arguments and no result.
 */
namespace BRIRIVEL.Event {

    public delegate void SimpleEvent();
}
