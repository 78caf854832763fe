namespace RenmeTo
{
    public interface IMParent
    {
        /// <summary>
        /// Settable, so the parent tracks which child window is active.
        /// </summary>
        IMMdiChild ActiveChild { get; set; }
        void ShowChild(IMMdiChild mdiCtl);
    }
}
