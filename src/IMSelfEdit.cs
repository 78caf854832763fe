/*
 * Declares whether editing happens inline, and an edit source typed as a collection.
 */
namespace RenmeTo
{
    public interface IMSelfEdit
    {
        bool InlineEdit { get; set; }
        IMCollection EditSource { get; set; }
    }
}
