/*
 * Declares a self-editing DevExpress tree view with a selected node, per-column header and
 * visibility setters, JSON and array hint toggles and a quick menu; ExpandOnSingleDocument is
 * write-only.
 */
using DevExpress.XtraTreeList.Nodes;

namespace RenmeTo
{
    public interface IMTreeView : IMSelfEdit
    {
        TreeListNode SelectedNode { get; set; }
        void SetColumnHeader(int column, string header);
        void SetColumnVisibility(int column, bool visible);

        bool ExpandOnSingleDocument { set; }
        bool JsonHints { get; set; }
        bool ArrayHints { get; set; }
        TreeMenu QuickMenu { get; set; }
    }
}
