/*
 * Message carrying a round letter as a string under key 1.
 */
namespace HOB.Net.Messages.NextRound
{
    public class NextRoundMessage : NetworkMessage
    {
        [Field(1)]
        public string Letter;
    }
}
