/*
 * Shared constant: zero as the success result code.
 */
namespace HOB.Net
{
    public static class HobAppPeer
    {
        public const short kSuccessResult = 0;
    }
}
