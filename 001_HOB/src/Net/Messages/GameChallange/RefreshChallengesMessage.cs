/*
 * Field-less message; only its Id and type name are serialized.
 */
namespace HOB.Net.Messages.GameChallange
{
    public class RefreshChallengesMessage : NetworkMessage
    {
    }
}
