/*
 * Declares one parameterless method, UseSettings, for objects that act on settings.
 */
namespace RenmeTo
{
    public interface IMSettingConsumer
    {
        void UseSettings();
    }
}
