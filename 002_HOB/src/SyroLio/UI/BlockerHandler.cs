/*
 * Interface for showing a blocker, optionally with a loading message, hiding it and querying it.
 */
namespace SyroLio.UI
{
    public interface BlockerHandler
    {
        void HandleShowBlocker(bool withLoadingMessage = false);

        void HandleHideBlocker();

        bool GetIsShowedBlocker();
    }
}
