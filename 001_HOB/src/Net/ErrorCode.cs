/*
 * Enumerates the error kinds used by the networking code, numbered from zero.
 */
namespace HOB.Net
{
    public enum ErrorCode
    {
        OperationFault,
        InvalidRoom,
        AccessDenied,
        Cheating,
        DiferentConfigsVersion
    }
}
