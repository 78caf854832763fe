/*
 * Declares saving to and loading from a file path; loading reports success as a bool, while saving
 * returns nothing.
 */
namespace RenmeTo
{
    public interface IMSavable
    {
        void SaveTo(string filepath);
        bool LoadFrom(string filepath);
        string Filepath { get; set; }
    }
}
