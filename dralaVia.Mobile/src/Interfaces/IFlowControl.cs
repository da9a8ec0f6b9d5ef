/*
 * Exposes a read-only TapLock flag, which implementers set and callers can only read.
 */
namespace dralaVia.Mobile.Interfaces
{
    public interface IFlowControl
    {
        bool TapLock { get; }
    }
}
