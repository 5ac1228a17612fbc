/*
 * Field-less message; the receiver tells it apart by type name alone.
 */
namespace HOB.Net.Messages.Turn
{
    public class TurnWaitMessage : NetworkMessage
    {
    }
}
