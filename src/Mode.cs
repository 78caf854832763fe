namespace RenmeTo
{
    /// <summary>
    /// Mode defines the mode of controls interacting on name editing.
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// Indicates that name is being added
        /// </summary>
        Add,
        /// <summary>
        /// Indicates that name is being edited
        /// </summary>
        Edit,
        /// <summary>
        /// Indicates that name is being removed
        /// </summary>
        Remove,
        /// <summary>
        /// Indicates that name is for selection
        /// </summary>
        Select,
        /// <summary>
        /// Load
        /// </summary>
        Load,
        /// <summary>
        /// SaveAs
        /// </summary>
        Save
    }
}
