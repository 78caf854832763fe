namespace RenmeTo
{
    /// <summary>
    /// An item of the schema designer that can be renamed and edited as a tree.
    /// </summary>
    public interface IMRenamable : ITreeItemActions
    {
    }
}
