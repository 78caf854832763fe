/*
 * Declares an MDI child window that combines the connection, database, collection and save
 * contracts, exposes a status bar, a history and its views, and can hide, show or close itself.
 */
namespace RenmeTo
{
    public interface IMMdiChild : IMConnected, IMDatabase, IMCollection, IMSavable
    {
        void InitArguments(object[] args);
        IMStatus StatusBar { get; }
        IMHistorical History { get; }
        IMView[] Views { get; set; }
        IMView ActiveView { get; set;}

        void HideMe();
        void ShowMe();
        void CloseMe();
    }
}
