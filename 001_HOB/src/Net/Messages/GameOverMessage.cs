/*
 * Message carrying a victory reason and a winning Person, keys 1 and 2.
 */
namespace HOB.Net.Messages
{
    public class GameOverMessage : NetworkMessage
    {
        [Field(1)]
        public Domain.VictoryReason VictoryReason;

        [Field(2)]
        public Domain.Person Winner;
    }
}
