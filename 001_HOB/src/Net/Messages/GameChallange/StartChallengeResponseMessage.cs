/*
 * Reply carrying a whole number of seconds left under key 1.
 */
namespace HOB.Net.Messages.GameChallange
{
    public class StartChallengeResponseMessage : NetworkMessage
    {
        [Field(1)]
        public int SecondsLeft;
    }
}
