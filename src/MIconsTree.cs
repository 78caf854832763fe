namespace RenmeTo
{
    /// <summary>
    /// Indexes of the explorer tree's images (ComNavTree's icons list); one image per kind.
    /// </summary>
    public static class MIconsTree
    {
        public const int ixSvrOpened = 0, ixSvrClosed = 0, ixDbOpened = 1, ixDbClosed = 1,
            ixFolderOpened = 2, ixFolderClosed = 2, ixCollOpened = 3, ixCollClosed = 3,
            ixJsOpened = 4, ixJsClosed = 4, ixIndOpened = 5, ixIndClosed = 5,
            ixFolUsrsOpened = 7, ixFolUsrsClosed = 7, ixGridNSOpened = 8, ixGridNSClosed = 8,
            ixDocOpened = 3, ixDocClosed = 3;
    }

    /// <summary>
    /// Column indexes of a document tree view.
    /// </summary>
    public static class COLUMN
    {
        public const int NAME = 0, VALUE = 1;
    }
}
