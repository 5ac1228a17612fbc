/*
 * Message sending one move for a challenge by a person. The MoveInfo travels as a nested key
 * dictionary, and TransferObject rebuilds it on receipt.
 */
namespace HOB.Net.Messages.GameChallange
{
    using HOB.Net.Messages.Move;

    public class UpdateChallengeMessage : NetworkMessage
    {
        [Field(1)]
        public string ChallengeId;

        [Field(2)]
        public MoveInfo Move;

        [Field(3)]
        public string PersonId;

        public UpdateChallengeMessage()
        {
        }

        public UpdateChallengeMessage(string challengeId, MoveInfo move, string personId)
        {
            ChallengeId = challengeId;
            Move = move;
            PersonId = personId;
        }
    }
}
