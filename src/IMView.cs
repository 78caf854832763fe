/*
 * Combines the document display, lazy, long-running and timed contracts; TimerStart returns an
 * IMView, so calls can be chained, and TimerDone returns an MTimer.
 */
namespace RenmeTo
{
    public interface IMView : IMShowDocuments, IMLazy, IMLongRunning, IMTimed
    {
        IMView TimerStart();
        MTimer TimerDone();
    }
}
