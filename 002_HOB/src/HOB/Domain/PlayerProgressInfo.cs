/*
 * Observable state of one round. Both scores start at -1, and all flags start false.
 */
using SyroLio.Core;

namespace HOB.Domain
{
    public class PlayerProgressInfo : Observable
    {
        public float PlayerScore = -1;
        public float OpponentScore = -1;
        public bool isCurrentRound = false;
        public bool isClosed = false;
        public bool isFinished = false;
    }    
}
