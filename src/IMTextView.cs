/*
 * Declares a read-only JSON text property; having no access modifier, the interface is internal to
 * its assembly.
 */
using MongoDB.Bson;

namespace RenmeTo
{
    interface IMTextView
    {
        string JsonText { get; }
    }
}
