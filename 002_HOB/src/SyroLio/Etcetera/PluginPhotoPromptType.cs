/*
 * Two-value enum choosing Album or Camera as a photo prompt's source.
 */
namespace SyroLio.Etcetera
{
    public enum PluginPhotoPromptType
    {
        Album,
        Camera
    }
}
