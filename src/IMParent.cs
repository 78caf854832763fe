/*
 * Declares a parent that holds the current MDI child and can display a given child.
 */
namespace RenmeTo
{
    public interface IMParent
    {
        IMMdiChild IMMdiChild { get; set; }
        void ShowChild(IMMdiChild mdiCtl);
    }
}
