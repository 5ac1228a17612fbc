/*
 * Message carrying an ErrorCode under key 1.
 */
namespace HOB.Net.Messages
{
    public class FaultMessage : NetworkMessage
    {
        [Field(1)]
        public ErrorCode Code;
    }
}
