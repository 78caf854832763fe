/*
 * Declares a flag that marks work as long running, and an event for when that work completes.
 */
using System;

namespace RenmeTo
{
    public interface IMLongRunning
    {
        bool LongRunning { get; set; }
        event EventHandler LongRunningCompleted;
    }
}
