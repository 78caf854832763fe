/*
 * Declares a status bar that registers, releases and switches between windows, with begin and
 * finish calls around execution and view rendering; the finish calls report item counts or load
 * time.
 */
using System;

namespace RenmeTo
{
    public interface IMStatus
    {
        void RegisterWindow(IMMdiChild mdi);
        void ReleaseWindow(IMMdiChild mdi);
        void SwitchWindowTo(IMMdiChild mdi);

        void BeginExecution(IMMdiChild mdi);
        void FinishExecution(IMMdiChild mdi, int numDocs);
        void FinishExecution(IMMdiChild mdi, int numItems, bool updateGui);

        void BeginRenderView(IMView view);
        void FinishRenderView(IMView view, TimeSpan loadTime);

        string Status { get; set; }
    }
}
