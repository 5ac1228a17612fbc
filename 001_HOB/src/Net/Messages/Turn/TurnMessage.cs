/*
 * Field-less message; only its Id and type name go out.
 */
namespace HOB.Net.Messages.Turn
{
    public class TurnMessage : NetworkMessage
    {
    }
}
