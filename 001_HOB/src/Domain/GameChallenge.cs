/*
 * Pairs a sender and a recipient into one challenge with a fresh GUID id, and records the last
 * move, waiting start, victory reason, winner and visibility. Lookups by person id return the
 * sender on a match and otherwise fall back to the recipient.
 */
using System;
using System.Collections.Generic;

namespace HOB.Domain
{
    public class GameChallenge : DomainObject
    {
        [Field(1)]
        public GameChallangePerson Sender;

        [Field(2)]
        public GameChallangePerson Recipient;

        [Field(5)]
        public string LastMoveId;

        [Field(7)]
        public DateTime StartWaitingTime;

        [Field(8)]
        public VictoryReason VictoryReason = VictoryReason.None;

        [Field(9)]
        public string WinnerId;

        [Field(10)]
        public bool Visible = true;

        /// <summary>
        /// Every constructor assigns a new GUID string as Id.
        /// </summary>
        public GameChallenge()
        {
            Id = System.Guid.NewGuid().ToString();
        }

        public GameChallenge(GameChallangePerson sender, GameChallangePerson recipient)
        {
            Id = Guid.NewGuid().ToString();
            Sender = sender;
            Recipient = recipient;
        }

        /// <summary>
        /// Both players are given the same language.
        /// </summary>
        public GameChallenge(string senderId, string recipientId, LanguageCode languageCode)
        {
            Id = Guid.NewGuid().ToString();
            Sender = new GameChallangePerson(senderId, languageCode);
            Recipient = new GameChallangePerson(recipientId, languageCode);
        }

        /// <summary>
        /// Any id that is not the sender's, even an unknown one, returns the recipient's letters.
        /// </summary>
        public List<string> AllLetters(string id)
        {
            return Sender.PersonId == id ? Sender.Letters : Recipient.Letters;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when index is outside the chosen player's letter
        /// list.
        /// </summary>
        public string CurrentLetter(string id, int index)
        {
            return Sender.PersonId == id ? Sender.Letters[index] : Recipient.Letters[index];
        }

        /// <summary>
        /// Finished only when both players are at exactly turn 3.
        /// </summary>
        public bool IsGameFinished()
        {
            return (Sender.Turn == 3) && (Recipient.Turn == 3);
        }
		
		public GameChallangePerson GetPlayer(string id)
		{
			return Sender.PersonId == id?Sender:Recipient;
		}
    }
}
