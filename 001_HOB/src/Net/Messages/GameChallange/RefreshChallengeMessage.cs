/*
 * Message with no fields of its own: only Id and type travel.
 */
namespace HOB.Net.Messages.GameChallange
{
    public class RefreshChallengeMessage : NetworkMessage
    {
    }
}
