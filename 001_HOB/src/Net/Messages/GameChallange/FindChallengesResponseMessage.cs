/*
 * Reply grouping challenge entries into three lists. Each list starts empty, so a key missing on
 * the wire leaves an empty list rather than null.
 */
using System.Collections.Generic;

namespace HOB.Net.Messages.GameChallange
{
    public class FindChallengesResponseMessage : NetworkMessage
    {
        [Field(1)]
        public List<FindChallengeInfo> YourTurns = new List<FindChallengeInfo>();

        [Field(2)]
        public List<FindChallengeInfo> Waiting = new List<FindChallengeInfo>();

        [Field(3)]
        public List<FindChallengeInfo> Finished = new List<FindChallengeInfo>();
    }
}
