/*
 * Names the two mobile platforms a device can run on.
 */
namespace HOB.Domain
{
    public enum DevicePlatform
    {
        Android,
        iOS
    }
}
