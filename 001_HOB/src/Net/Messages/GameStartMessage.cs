/*
 * Message carrying the opponent Person under key 1.
 */
namespace HOB.Net.Messages
{
    public class GameStartMessage : NetworkMessage
    {
        [Field(1)]
        public Domain.Person Opponent;
    }
}
