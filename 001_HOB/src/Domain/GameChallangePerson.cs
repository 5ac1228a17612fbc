/*
 * Holds one player's side of a challenge: id, language, dealt letters, last move, turn counter and
 * points earned per turn. The numbered Field attributes mark each member that takes part in
 * transfer, while Score is computed and carries none.
 */
using HOB.Net.Messages.Move;
using System.Collections.Generic;

namespace HOB.Domain
{
    public class GameChallangePerson : TransferObject
    {
        [Field(2)]
        public string PersonId;

        /// <summary>
        /// Recomputed on each read by summing Scores, e.g. turns worth 3, 5 and 2 give 10; an empty
        /// list gives 0.
        /// </summary>
        public int Score
        {
            get
            {
                int result = 0;

                for (var i = 0; i < Scores.Count; i++)
                {
                    result += Scores[i];
                }

                return result;
            }
        }

        [Field(9)]
        public List<string> Letters = new List<string>();

        [Field(3)]
        public bool Show = true;

        [Field(4)]
        public MoveInfo Move;

        [Field(5)]
        public int Turn;

        // time when match began (saved for current user)
        [Field(6)]
        public long StartMatchTime = 0;

        // points count on each turn
        [Field(7)]
        public List<int> Scores = new List<int>();

        [Field(8)]
        public LanguageCode Language;

        public GameChallangePerson()
        {
        }

        public GameChallangePerson(string personId, LanguageCode language)
        {
            PersonId = personId;
            Language = language;
            Show = true;
        }
    }
}
