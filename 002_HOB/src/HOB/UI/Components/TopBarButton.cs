/*
 * Buttons a top bar can show; only Back exists.
 */
namespace HOB.UI.Components
{
    public enum TopBarButton
    {
        Back
    }
}
